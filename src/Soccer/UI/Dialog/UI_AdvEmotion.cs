/*
 * Places an emotion bubble over a dialog character and keeps it tracking that character every
 * frame. Setup parents the bubble under the dialog's emotion root, positions it, registers it on
 * the character's model data, and may load an extra icon parsed from an em tag. Update keeps
 * repositioning it. Once another emotion is registered for the same character, Update plays the
 * finish animation and starts DestroyProc, which removes the object when the timer runs out;
 * ForceClose starts the same shutdown directly.
 */
namespace Soccer.UI.Dialog {
    using Common = Soccer.Common;
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class UI_AdvEmotion : MonoBehaviour {
        UI_AdvDialog	m_MasterScr;
        GameObject		m_MasterChrGO;
        /// <summary>
        /// World-space offset added to the character's position before it is projected to the
        /// screen.
        /// </summary>
        Vector3			m_DispOffset;
        Animator		m_Animator;
        /// <summary>
        /// Greater than zero while a shutdown countdown runs; Update only starts a shutdown when it
        /// is zero or less, so the coroutine is not restarted every frame.
        /// </summary>
        float			m_DestroyTimer;

        public void Setup( UI_AdvDialog masterScr, GameObject masterChrGo, Vector3 dispOffset, string emoStr =null ) {
            m_MasterScr		= masterScr;
            m_MasterChrGO	= masterChrGo;
            m_DispOffset	= dispOffset;
            m_Animator		= this.gameObject.GetComponent<Animator>();
            
            // Parenting comes before CalcLocalPos because the computed position is written as a
            // local position under the emotion root.
            this.transform.SetParent( m_MasterScr.EmotionRootGo.transform );
            // If the character, its model or its display camera is missing, the bubble is removed
            // at once and nothing is registered or loaded.
            if( CalcLocalPos() == false ) {
                Destroy( this.gameObject );
                return;
            }
            
            UI_AdvModel 				scr		= m_MasterScr.ChrModelGo.GetComponent<UI_AdvModel>();
            UI_AdvModel.ChrModelData	chrData	= scr.GetChrModelData( m_MasterChrGO );

            // 表示中、自分に紐付けておく（挨拶AD演出に使うため)
            if( chrData != null ) {
                // Registering replaces any earlier emotion on this character; that emotion's own
                // Update then sees it is no longer registered and finishes.
                chrData.EmotionScr	= this;
            }

            // 追加エモーションを設定
            if( emoStr != null ) {
                string	kind	= string.Empty;
                int		id		= 0;
                if( Tag_GetKindAndNo( out kind, out id, emoStr ) ) {
                    string	assetPath	= GetItemPath( kind, id );
                    if( assetPath != null ) {
                        // The texture arrives in a callback, and kind decides which Image gets it:
                        // "card" uses the Card child, "build" uses Build/icon and keeps the Build
                        // background, and anything else uses the root Image. The images that are
                        // not used are disabled. Raycasts are turned off on all four so the bubble
                        // takes no pointer input.
                        Singleton<Tex2DCache>.I.GetAB( assetPath, tex=>{
                            var cardImage	= this.gameObject.GetComponent<UnityEngine.UI.Image>();
                                cardImage.raycastTarget	= false;
                            var itemImage	= this.gameObject.transform.GetTargetTransformEq( "Card", false, false ).GetComponent<UnityEngine.UI.Image>();
                                itemImage.raycastTarget	= false;
                            var iconImage	= this.gameObject.transform.FindChild( "Build/icon" ).GetComponent<UnityEngine.UI.Image>();
                                iconImage.raycastTarget	= false;
                            var bkImage	= this.gameObject.transform.FindChild( "Build" ).GetComponent<UnityEngine.UI.Image>();
                                bkImage.raycastTarget	= false;

                            if( kind.Equals( "card" ) == true ) {
                                if( tex != null && itemImage != null ) {
                                    itemImage.sprite	= Sprite.Create( tex, new Rect( 0f, 0f, tex.width, tex.height ), Vector2.zero );
                                }
                                cardImage.enabled	= false;
                                bkImage.enabled	= false;
                                iconImage.enabled	= false;
                            }
                            else if( kind.Equals( "build" ) == true ) {
                                if( tex != null && cardImage != null ) {
                                    iconImage.sprite	= Sprite.Create( tex, new Rect( 0f, 0f, tex.width, tex.height ), Vector2.zero );
                                }
                                cardImage.enabled	= false;
                                itemImage.enabled	= false;
                            }
                            else {
                                if( tex != null && cardImage != null ) {
                                    cardImage.sprite	= Sprite.Create( tex, new Rect( 0f, 0f, tex.width, tex.height ), Vector2.zero );
                                }
                                itemImage.enabled	= false;
                                bkImage.enabled	= false;
                                iconImage.enabled	= false;
                            }
                        });
                    }
                }
            }

             
            m_DestroyTimer	= 0f;
        }

        /// <summary>
        /// Maps a tag kind to an asset path; an unknown kind gives null, which makes Setup skip
        /// loading. Only item, ticket, card and build use no.
        /// </summary>
        public static string GetItemPath( string kind, int no ) {
            switch( kind ) {
                case "item":	return Common.AssetBundleManager.Icon.Item( no, false );			// アイテム / カード
                case "spirit":	return Common.AssetBundleManager.Icon.Spirit( false );				// スピリット
                case "dia":		return Common.AssetBundleManager.Icon.Diamond( 1, false );			// ダイヤ
                case "ticket":	return Common.AssetBundleManager.Icon.GachaTicket( 1, no );	// ガチャチケット
                case "gold":	return Common.AssetBundleManager.Icon.Gold( false );				// 金貨
                case "card":	return Common.AssetBundleManager.PlayerCard.CardPath( no, true );	// カード選手用
                case "build":	return Common.AssetBundleManager.Icon.Town.BuildingIcon( no, true );	// 建物用
            }
            return null;
        }

        /// <summary>
        /// Parses a tag such as "&lt;em#card#12&gt;": removing "&lt;em" and "&gt;" leaves
        /// "#card#12", which splits into "", "card" and "12", giving kind "card" and no 12. Fewer
        /// than three parts, or a non-numeric third part, return false.
        /// </summary>
        public static bool Tag_GetKindAndNo( out string kind, out int no, string tagstr  ) {
            kind	= string.Empty;
            no		= 0;

            string	str		= tagstr;
            if( str.IndexOf( "<em" ) < 0 ) {	// タグを含まない
                return false;
            }

            str				= str.Replace( "<em", string.Empty ).Replace( ">", string.Empty );
            string[]	args	= str.Split('#');
            if( args.Length < 3 ) {
                return false;
            }

            kind			= args[1];
            if( int.TryParse( args[2], out no ) == false ) {
                no	= 0;
                return false;
            }

            return true;
        }

        void Update() {

            // 親と自分の表示判定
            if(   m_MasterScr   != null 
               && m_MasterScr.ChrModelGo != null ) {
                UI_AdvModel 				scr		= m_MasterScr.ChrModelGo.GetComponent<UI_AdvModel>();
                UI_AdvModel.ChrModelData	chrData	= scr.GetChrModelData( m_MasterChrGO );
                if( chrData != null && chrData.EmotionScr != this && m_DestroyTimer <= 0f ) {		// 紐付けているので、自分のモノ出ないのならIdleへ
                    // FinishFlag plays the closing animation while DestroyProc counts down.
                    m_Animator.SetBool( "FinishFlag", true );
                    m_DestroyTimer	= 2.0f;	// まあ明示的に1.0秒出れていればいいので
                    StartCoroutine( DestroyProc() );
                }

                // 現在位置は常に取る
                CalcLocalPos();
            }
        }
    
        IEnumerator DestroyProc() {
            // Subtracts each frame's delta time, so a start value of 2.0 destroys the object after
            // about two seconds.
            while( m_DestroyTimer > 0f ) {
                yield return null;
                m_DestroyTimer	-= Time.deltaTime;
            }
            Destroy( this.gameObject );
        }
    
        // 自分の表示位置管理
        bool CalcLocalPos() {
            if(   m_MasterScr				== null
               || m_MasterScr.ChrModelGo	== null 
               || m_MasterChrGO				== null ) {
                return false;
            }
            UI_AdvModel scr = m_MasterScr.ChrModelGo.GetComponent<UI_AdvModel>();
            if( scr == null ) {
                return false;
            }

            Camera cameraChr	= scr.GetCamera_ChrDisp( m_MasterChrGO );
            if( cameraChr == null ) {
                return false;
            }

            // Projects to viewport coordinates in the 0 to 1 range, maps them to -1 to 1, then
            // scales x by 320 and y by 568. For example, viewport (0.75, 0.5) becomes (0.5, 0) and
            // then (160, 0).
            Vector3	modelPos	= m_MasterChrGO.transform.position + m_DispOffset;
            Vector3	dispPos		= cameraChr.WorldToViewportPoint( modelPos );
            dispPos.x	= dispPos.x * 2f;
            dispPos.y	= dispPos.y * 2f;
            dispPos.x	= dispPos.x - 1f;
            dispPos.y	= dispPos.y - 1f;
            dispPos.x	= dispPos.x * 320f;
            dispPos.y	= dispPos.y * 568f;
            dispPos.z	= 0f;
            this.transform.localPosition	= dispPos;

            return true;
        }
        /// <summary>
        /// 強制終了
        /// </summary>
        public void ForceClose() {
            // Starts the same finish animation and delayed destruction that Update uses when this
            // bubble is replaced.
            m_Animator.SetBool( "FinishFlag", true );
            m_DestroyTimer	= 2.0f;	// まあ明示的に1.0秒出れていればいいので
            StartCoroutine( DestroyProc() );
        }
    }
}
