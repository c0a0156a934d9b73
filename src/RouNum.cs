/*
 * Writes "x" plus a number to a main TextMesh and to outline copies, which Start moves one sorting
 * step behind.
 */
using UnityEngine;

public class RouNum : MonoBehaviour
{
    [SerializeField]
    TextMesh mainTextMesh;
    [SerializeField]
    TextMesh[] frameTextMeshArray;

    private void Start()
    {
        //縁取りを本体より後ろに描画
        foreach (var frameTextMesh in frameTextMeshArray)
        {
            frameTextMesh.GetComponent<Renderer>().sortingOrder--;
        }
    }

    private void Update()
    {
    }

    public void SetNum(int num)
    {
        var text = "x" + num;
        mainTextMesh.text = text;
        foreach (var frameTextMesh in frameTextMeshArray)
        {
            frameTextMesh.text = text;
        }
    }
}
