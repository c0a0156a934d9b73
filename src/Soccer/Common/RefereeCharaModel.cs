/*
 * Holds a referee character's serialized setup, a head number, colour type and body type, in short
 * public fields, with properties that read and write them.
 */
using UnityEngine;


namespace Soccer.Common
{
public class RefereeCharaModel : BaseModel
{

    [System.Serializable]
    public class Param : BaseParam
    {
        public int hn;
        public CharaLoadDataReferee.ColorType ct;
        public CharaLoadDataReferee.BodyType bt;
        public int HeadNo { get { return hn; } set{hn = value;}}
        public CharaLoadDataReferee.ColorType ColorType { get { return ct; } set{ct = value;}}
        public CharaLoadDataReferee.BodyType BodyType { get { return bt; } set{bt = value;}}
    }

    public Param result;
}
}
