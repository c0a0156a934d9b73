/*
 * Builds the field image for a list of baseball places by copying a prefab image once per place.
 * Each copy is positioned and rotated from the place's data and given a sprite and size.
 * GetSpriteID turns a place type code into an index into m_fieldImages, and that index also
 * decides the image's pivot.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using System.Collections.Generic;

public class UI_BaseballField : MonoBehaviour 
{
    /// <summary>
    /// Place type codes 0 to 9. Codes 10 to 34 are matched directly as numbers in GetSpriteID.
    /// </summary>
    private const int OUT_AREA = 0;
    private const int HIT1_AREA = 1;
    private const int HIT2_AREA = 2;
    private const int HIT3_AREA = 3;
    private const int HIT4_AREA = 4;
    private const int OUT_GOAL = 5;
    private const int HIT1_GOAL = 6;
    private const int HIT2_GOAL = 7;
    private const int HIT3_GOAL = 8;
    private const int HIT4_GOAL = 9;

    public GameObject placePrefab;
    public GameObject placeParent;

	[SerializeField]
    Sprite[] m_fieldImages = default(Sprite[]);

    public void Init(List<BB_PlaceBase> places)
    {
        GameObject placeGo;
        RectTransform rect;
        Color color = Color.white;
        // The prefab is turned on only while copies are made, so every copy starts active, and it
        // is turned off again at the end so the template itself stays hidden.
        placePrefab.SetActive(true);
        for(int i = 0; i < places.Count; i++)
        {
            placeGo = MonoBehaviourExtensions.InstantiateChild(this, placePrefab, placeParent);
            rect = placeGo.GetComponent<RectTransform>();
            //位置調整
            rect.anchoredPosition = new Vector2(places[i].mPosition.x, places[i].mPosition.z);
            //角度調整
            if (places[i].mChangeRot)
            {
                // A place with its own rotation is turned to 180 minus its rotation value about z.
                // For example, 30 gives 150 degrees.
                rect.localEulerAngles = new Vector3(0, 0, 180.0f - places[i].mRotationY);
            }
            else
            {
                // Otherwise the image's up axis is turned from the origin toward the image's own
                // anchored position, so it points outward from the center.
                rect.localRotation = Quaternion.FromToRotation(Vector3.up, rect.anchoredPosition);
            }

            // スプライトセット
            int index = GetSpriteID(places[i].mType);
            Sprite sp = m_fieldImages[index];
            Image img = placeGo.GetComponent<Image>();
            img.sprite = sp;
            img.type = Image.Type.Sliced;
            // サイズ変更
            Vector2 size = sp.rect.size * 0.6f * 100 / sp.pixelsPerUnit;
            // The size is the sprite's pixel size times 0.6 times 100 divided by pixels per unit.
            // For example, a 200×100 sprite at 100 per unit gives 120×60, and a place scale of x 2
            // and z 0.5 then makes it 240×30.
            if (places[i].mChangeScale)
            {
                size.x *= places[i].mScale.x;
                size.y *= places[i].mScale.z;
            }
            // The pivot then depends on the sprite index: indices 0 to 4 pivot at the top center
            // and indices 5 and above at the bottom center.
            rect.sizeDelta = size;
            // 軸調整
            if (index < 5)
                rect.pivot = new Vector2(0.5f, 1.0f);
            else
                rect.pivot = new Vector2(0.5f, 0.0f);
        }
        placePrefab.SetActive(false);
    }

    int GetSpriteID(int type)
    {
        switch (type)
        {
            // Codes 0 to 3 map to sprites 1 to 4. Codes 4 to 6 map to 0, 7 to 10 to 6, 11 to 14 to
            // 7, 15 to 18 to 8 and 19 to 22 to 9. Codes 23 to 34 and any other value map to 5.
            case OUT_AREA:    return 1;
            case HIT1_AREA:   return 2;
            case HIT2_AREA:   return 3;
            case HIT3_AREA:   return 4;
            case HIT4_AREA:
            case OUT_GOAL:
            case HIT1_GOAL:   return 0;
            case HIT2_GOAL:
            case HIT3_GOAL:
            case HIT4_GOAL:
            case 10:          return 6;
            case 11:
            case 12:
            case 13:
            case 14:          return 7;
            case 15:
            case 16:
            case 17:
            case 18:          return 8;
            case 19:
            case 20:
            case 21:
            case 22:          return 9;
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
            case 32:
            case 33:
            case 34:          return 5;

            default: return 5;
        }
    }
}
