/*
 * Sets up an in-game training match: it hides the footer, header and screen-tap layers, creates
 * the match prefab and fills its GameManagerScript with the chosen training pattern and a
 * Training.InputParam built from the current scene's quest training data. It then opens the game
 * manager with the caller's completion callback. Close and the back-to-title handler both destroy
 * the created object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UIScene
{
    public class UI_InGameTraining : UIController
    {
        private const string TechPtsNewOn  = "TechPtsNewOn";
        private const string TechPtsNewOff = "TechPtsNewOff";

        public static int debugDifficult = 0;
        public GameManagerScript.TRAINING_PATTERN trainingPattern;

        [SerializeField]
        private Prefab GameMain_prefab;
        private GameObject GameMainObj;

        public override void Open(System.Action<bool> onComplete)
        {
            // UI初期化
            UIManager.I.SetDisplayFooter(false);
            UIManager.I.SetDisplayHeader(false);
            UIManager.I.SetDisplayScreenTap(false);

            // プレハブから生成
            GameMainObj = Instantiate(GameMain_prefab.gameObject);

            //パターン指定
            GameManagerScript ptrn = GameMainObj.GetComponentInChildren<GameManagerScript>();
            // The pattern and the input parameters are both set on the game manager before its
            // Open is called.
            ptrn.trainingPattern = trainingPattern;

            //パラメータのセット

            QuestTrainingSetModelAbstract.Param parm = DataManager.I.SceneData.GameMatchModel.training.questTrainingSet;
            QuestTrainingModelAbstract.Param   trainingParam = DataManager.I.SceneData.GameMatchModel.training.questTraining;

            Training.InputParam inputParam = new Training.InputParam();
            inputParam.trainingName     = parm.Name;
            inputParam.trainingType     = parm.TrainingType;
            inputParam.message          = parm.TrainingTips;
            inputParam.difficulty       = parm.Difficulty;
            inputParam.timeCondition    = parm.TimeCondition;
            inputParam.selfPersonNum    = parm.SelfPersonNum;
            inputParam.enemyPersonNum   = parm.EnemyPersonNum;
            // Exactly six position ids are copied in slot order, so PositionId1 becomes index 0
            // and PositionId6 becomes index 5, whatever EnemyPersonNum is.
            inputParam.enemyPosition    = new int[] { trainingParam.PositionId1, trainingParam.PositionId2, trainingParam.PositionId3, trainingParam.PositionId4, trainingParam.PositionId5, trainingParam.PositionId6 };
            ptrn.trainingInputParam = inputParam;

            GameMainObj.GetComponent<GameManagerScript>().Open(onComplete);
        }

        public override void Close()
        {
            // The created object is destroyed before the base controller runs its own close.
            DestroyGameObject();
            base.Close();
        }

        private void DestroyGameObject()
        {
            Destroy(GameMainObj);
        }
        
        public void OnBackTitleButton()
        {
			// The title scene change is requested first, and only then is the created object
			// destroyed.
			SceneManager.I.ChangeScene(SceneManager.Scene.Title);
            DestroyGameObject();
        }
    }
}
