/*
 * Describes one quest training camera placement row for BaseModel.
 * GetColumnNameConverterDictionary maps each long column name to a short key, and the nested
 * serializable Param keeps each column in a public field of that short name, with a property over
 * it. The row holds a camera mode, a field of view, and position, direction and area values as
 * separate numbers. The class is abstract with an empty protected constructor. Its result field
 * holds one Param and is null until assigned.
 */
namespace Soccer.Common
{
    /// <summary>
    /// QuestTrainingCameraPlaceMasterを表すクラスです。
    /// </summary>
    public abstract class QuestTrainingCameraPlaceModelAbstract : global::BaseModel
    {
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        protected QuestTrainingCameraPlaceModelAbstract()
        {
        }

        /// <summary>
        /// カラム名を変換するディクショナリです。
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A fresh dictionary is built on every call. Dictionary.Add throws ArgumentException
            // if a long name repeats.
            var convDic = new System.Collections.Generic.Dictionary<string, string>();
            convDic.Add("id", "i");
            convDic.Add("cameraMode", "cm");
            convDic.Add("cameraFieldOfView", "cfov");
            // cameraPosx keeps "cp", and cameraPosy and cameraPosz, which would collide with it,
            // become "cp0" and "cp1".
            convDic.Add("cameraPosx", "cp");
            convDic.Add("cameraPosy", "cp0");
            convDic.Add("cameraPosz", "cp1");
            // cameraAnglex takes the bare "ca", and the collision count carries on from "cp1".
            // That gives "ca2" and "ca3" for the other two angles and "ca4" to "ca7" for the area
            // values, so no key is "ca0" or "ca1".
            convDic.Add("cameraAnglex", "ca");
            convDic.Add("cameraAngley", "ca2");
            convDic.Add("cameraAnglez", "ca3");
            convDic.Add("cameraAreax", "ca4");
            convDic.Add("cameraAreay", "ca5");
            convDic.Add("cameraAreaw", "ca6");
            convDic.Add("cameraAreah", "ca7");

            // Returns the 13-entry map just built; the caller owns it.
            return convDic;
        }
        /// <summary>
		/// QuestTrainingCameraPlaceMasterのカラムをフィールドに保持するパラメータクラスです。
		/// </summary>
        [System.Serializable]
        public class Param : global::BaseParam
        {
            /// <summary>
            /// ID
            /// </summary>
            public int Id
            {
                get { return this.i; }
                set { this.i = value; }
            }
            /// <summary>
            /// Properties read and write their fields directly with no range check. Id, CameraMode
            /// and CameraFieldOfView are ints that read 0 when unset.
            /// </summary>
            public int i;
            /// <summary>
            /// カメラ種別
            /// </summary>
            public int CameraMode
            {
                get { return this.cm; }
                set { this.cm = value; }
            }
            public int cm;
            /// <summary>
            /// カメラの画角
            /// </summary>
            public int CameraFieldOfView
            {
                get { return this.cfov; }
                set { this.cfov = value; }
            }
            /// <summary>
            /// The field of view is an int, while the position, angle and area values are floats.
            /// </summary>
            public int cfov;
            /// <summary>
            /// カメラの位置(X)
            /// </summary>
            public float CameraPosx
            {
                get { return this.cp; }
                set { this.cp = value; }
            }
            /// <summary>
            /// Position, angle and area components are separate float fields rather than a vector
            /// type, and each reads 0f until set.
            /// </summary>
            public float cp;
            /// <summary>
            /// カメラの位置(Y)
            /// </summary>
            public float CameraPosy
            {
                get { return this.cp0; }
                set { this.cp0 = value; }
            }
            public float cp0;
            /// <summary>
            /// カメラの位置(Z)
            /// </summary>
            public float CameraPosz
            {
                get { return this.cp1; }
                set { this.cp1 = value; }
            }
            public float cp1;
            /// <summary>
            /// カメラの方向ベクトル(X)
            /// </summary>
            public float CameraAnglex
            {
                get { return this.ca; }
                set { this.ca = value; }
            }
            public float ca;
            /// <summary>
            /// カメラの方向ベクトル(Y)
            /// </summary>
            public float CameraAngley
            {
                get { return this.ca2; }
                set { this.ca2 = value; }
            }
            public float ca2;
            /// <summary>
            /// カメラの方向ベクトル(Z)
            /// </summary>
            public float CameraAnglez
            {
                get { return this.ca3; }
                set { this.ca3 = value; }
            }
            public float ca3;
            /// <summary>
            /// 背景の方向ベクトル(X)
            /// </summary>
            public float CameraAreax
            {
                get { return this.ca4; }
                set { this.ca4 = value; }
            }
            /// <summary>
            /// The four area values, documented as X, Y, W and H, are stored in ca4 to ca7 in that
            /// order.
            /// </summary>
            public float ca4;
            /// <summary>
            /// 背景の方向ベクトル(Y)
            /// </summary>
            public float CameraAreay
            {
                get { return this.ca5; }
                set { this.ca5 = value; }
            }
            public float ca5;
            /// <summary>
            /// 背景の方向ベクトル(W)
            /// </summary>
            public float CameraAreaw
            {
                get { return this.ca6; }
                set { this.ca6 = value; }
            }
            public float ca6;
            /// <summary>
            /// 背景の方向ベクトル(H)
            /// </summary>
            public float CameraAreah
            {
                get { return this.ca7; }
                set { this.ca7 = value; }
            }
            /// <summary>
            /// ca7 is the last column field; CameraAreah reads it under the "ca7" key from the map.
            /// </summary>
            public float ca7;
        }

        /// <summary>
        /// result
        /// </summary>
        public Param result;
    }
}
