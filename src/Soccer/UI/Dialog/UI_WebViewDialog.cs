/*
 * Shows a page from the app server in a native web view placed over a dialog and fitted to a
 * serialized RectTransform. The static Show methods create the dialog through UIManager and call
 * OpenURL, which stores a relative path and calls InitWebView. InitWebView builds the
 * WebViewObject, sets cookies, loads AppUrl plus that path and installs a JavaScript bridge for
 * the page. Messages from the page come back through the Init callback and either close the
 * dialog, open the opinion box or go to ApplicationManager. In close mode, set by
 * ShowCloseWebView, the close callback and the back button are ignored.
 */
using Soccer.Common;
using Soccer.UI.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace Soccer.UI.Dialog
{
	public class UI_WebViewDialog: UI_DialogAbstract 
	{
		/// <summary>
		/// Relative paths; InitWebView prefixes each with NetworkManager.AppUrl.
		/// </summary>
		public const string URL_NEWS = "news/show";
		public const string URL_HELP = "help/top";
		public const string URL_HELP_LEAGUE = "news/league";
        public const string URL_HELP_LEAGUE_CARD = "news/leagueCard";
        public const string URL_HELP_GACHA = "news/gacha";
        public const string URL_GAME_TERMS = "help/terms";
        public const string URL_GACHA_LSIT = "gacha/list/id/";
        public const string URL_TERMS = "help/gold-terms";
        public const string URL_COMMERCE = "help/specified-commercial-transactions-law";
        public const string URL_PAYMENT = "help/payment-law";
        public const string URL_HELP_PRESENT = "help/0009";
        public const string URL_EVENT_PAGE = "news/questEvent";
        public const string URL_TECH_POINT = "news/show";

		private const int FRAME_MARGIN_TOP = 15;
		private const int FRAME_MARGIN_BOTTOM = 15;
		private const int FRAME_MARGIN_LEFT = 15;
		private const int FRAME_MARGIN_RIGHT = 15;

        [SerializeField]
		public string WebViewURL = URL_NEWS;

		private WebViewObject webViewObject;
		/// <summary>
		/// Area the web view must cover; CalcSize turns its layout into screen-pixel margins.
		/// </summary>
		[SerializeField] private RectTransform mWebViewrect;
		private System.Action OnCloseCallback;
		/// <summary>
		/// Set only by ShowCloseWebView, and set after OpenURL, so the page is already loading when
		/// the mode takes effect.
		/// </summary>
		private bool isAppliCloseMode;

		
		public UI_WebViewDialog(){}

		public static void ShowWebview(string url, System.Action onClose = null)
		{
			UI_WebViewDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_WebViewDialog>(ResourceInfo.UI.Dialog.CreateWebViewDialog(), true);
			dialog.OpenURL(url);
			dialog.SetCloseCallback(onClose);
			dialog.Start();
		}

		public static void ShowNoticeWebView(string url, System.Action onClose = null)
		{
			UI_WebViewDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_WebViewDialog>(ResourceInfo.UI.Dialog.CreateNoticeWebViewDialog(), true);
			dialog.OpenURL(url);
			dialog.SetCloseCallback(onClose);
			dialog.Start();
		}

		public static void ShowCloseWebView(string url)
		{
			UI_WebViewDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_WebViewDialog>(ResourceInfo.UI.Dialog.CreateCloseWebViewDialog(), true);
			dialog.OpenURL(url);
			// From here on SetCloseCallback and OnBackButton return early, so only the close
			// button can dismiss this dialog.
			dialog.isAppliCloseMode = true;
			dialog.Start();
		}

		public void Awake()
		{
		}

		public void OpenURL(string url)
		{
			// A null url keeps the current WebViewURL, which starts as URL_NEWS.
			if (url != null)
			{
                WebViewURL = url;
            }
			InitWebView ();
		}
			
		public override void Open()
		{
		}

		public override void Close() {
			// The native web view is hidden and destroyed before the dialog object that parents
			// it.
			DestroyObject ();
			GameObject.Destroy (gameObject);
		}
			

		public void Start()
		{
		}	

		public void SetCloseCallback (System.Action onClose)
		{
			if (isAppliCloseMode)
			{
				return;
			}
			this.OnCloseCallback = onClose;
		}

		public void OnCloseButton()
		{
			// The callback runs before Close, so it still sees a live dialog.
			if (this.OnCloseCallback != null)
			{
				this.OnCloseCallback();
			}

			Close ();
		}

		public override void OnBackButton()
		{
			if (isAppliCloseMode)
			{
				return;
			}
			OnCloseButton();
		}
			
		private void DestroyObject()
		{
			if (webViewObject != null)
			{
				webViewObject.SetVisibility(false);
				GameObject.Destroy(webViewObject.gameObject);
				GameObject.Destroy(webViewObject);
			}
		}
			
		public void InitWebView ()
		{
			Vector4 vec = CalcSize (mWebViewrect);
			// If a web view already exists, it returns here, so a later OpenURL updates WebViewURL
			// without loading it.
			if (webViewObject != null)
			{
				return;
			}
			var webViewGo = new GameObject("WebViewObject");
			this.webViewObject = webViewGo.AddComponent<WebViewObject>();
			this.webViewObject.transform.SetParent (this.transform);
			this.webViewObject.Init((msg) =>
				{
					// During the tutorial, any message starting with "scene:" closes the dialog
					// instead of reaching ApplicationManager.
					if (TutorialProgress.IsTutorial() && msg.StartsWith("scene:"))
					{
						Close();
						return;
					}

					switch (msg)
					{
						case "opinion:post":
							// The opinion box is opened first and this dialog is then closed, so
							// the box replaces the web view.
							var dialog = Singleton<UIManager>.I.CreateDialog<UI_OpinionBoxDialog>(ResourceInfo.UI.MenuDialog.CreateOpinionBoxDialog(), true);
							dialog.onClose = () => { dialog.Close(); };
							dialog.Open();
							
							Close();
							break;
						
						default:
							Singleton<ApplicationManager>.I.OnUrlHandling(msg);
							break;
					}
				});
			// Any exception from setting cookies is swallowed, so the page still loads.
			try
			{
				this.webViewObject.SetCookie(Singleton<NetworkManager>.I.AppHost, "soccerpt", Singleton<NetworkManager>.I.CookieToken);
				this.webViewObject.SetCookie(Singleton<NetworkManager>.I.AppHost, "apv", NetworkNative.GetNativeVersionName());

				if (Singleton<ApplicationManager>.I.IsEnableDeviceIdInCookie)
				{
					// The device id is URL-escaped and sent only when ApplicationManager enables
					// it.
					this.webViewObject.SetCookie(Singleton<NetworkManager>.I.AppHost, "uniqueId", WWW.EscapeURL(NetworkNative.GetUniqueDeviceId()));
				}
			}
			catch (System.Exception) {}

			string url = Singleton<NetworkManager>.I.AppUrl + this.WebViewURL;
            this.webViewObject.LoadURL(url);
			SetMargin (vec);
            this.webViewObject.SetVisibility (true);
			// Only these platforms get a window.Unity bridge; on the others the page has none.
			switch (Application.platform)
			{
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.IPhonePlayer:
				// After page load, window.Unity.call sends messages by pointing a short-lived
				// iframe at 'unity:' plus the message.
				this.webViewObject.EvaluateJS(
					"window.addEventListener('load', function() {" +
					"\twindow.Unity = {" +
					"\t\tcall:function(msg) {" +
					"\t\t\tvar iframe = document.createElement('IFRAME');" +
					"\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
					"\t\t\tdocument.documentElement.appendChild(iframe);" +
					"\t\t\tiframe.parentNode.removeChild(iframe);" +
					"\t\t\tiframe = null;" +
					"\t\t}" +
					"\t}}, false);");
					break;
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					// Web players forward calls through parent.unityWebView.sendMessage and report
					// every click as 'clicked'.
					this.webViewObject.EvaluateJS(
						"parent.$(function() {" +
						"\twindow.Unity = {" +
						"\t\tcall:function(msg) {" +
						"\t\t\tparent.unityWebView.sendMessage('WebViewObject', msg)" +
						"\t\t}" +
						"\t};" +
						"\tparent.$(window).click(function() {" +
						"\t\twindow.Unity.call('clicked');" +
						"\t});"+
						"});" );
					break;
			}
		}

		private void SetMargins(int left, int top, int right, int bottom)
		{
			if( this.webViewObject != null)
			{
				const int REF_HEIGHT = 1136;

				float ratio = Screen.width / (float)Screen.height;
				int refWidth = (int)(REF_HEIGHT * ratio);

				float wRatio = Screen.width / (float)refWidth;
				float hRatio = Screen.height / (float)REF_HEIGHT;

				// Each side adds a 15-unit frame margin, then scales by screen size over a
				// 1136-high reference.
				int nLeft	= (int)((left  + FRAME_MARGIN_LEFT ) * wRatio);
				int nTop	= (int)((top    + FRAME_MARGIN_TOP  ) * hRatio);
				int nRight	= (int)((right  + FRAME_MARGIN_RIGHT) * wRatio);
				int nBottom	= (int)((bottom + FRAME_MARGIN_BOTTOM)* hRatio);

				this.webViewObject.SetMargins(nLeft, nTop, nRight, nBottom);

			}
		}

		private void SetMargin(Vector4 vec)
		{
			if (webViewObject != null)
			{				
				webViewObject.SetMargins((int)vec.x,(int)vec.y, (int)vec.z, (int)vec.w);
			}
		}

		public Vector4 CalcSize(RectTransform mRect)
		{ 
			// キャンバスの取得
			var parentRect = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
 
			float cwidth = parentRect.sizeDelta.x;
			float cheight = parentRect.sizeDelta.y;

			Vector2 anchoredPosition = mRect.anchoredPosition;
			Vector2 sizeDelta = mRect.sizeDelta;
 
			// Matching anchors mean a fixed-size rect measured from the canvas centre. Example:
			// canvas 640x1136, rect at (0,0) sized 600x1000 gives left and right 20 and both
			// vertical gaps 68; with Screen.height 2272 they scale to 40 and 136.
			if (mRect.anchorMax == mRect.anchorMin)
			{
				float marginLeft = cwidth / 2.0f + (anchoredPosition.x - (sizeDelta.x / 2));
				float marginRight = cwidth / 2.0f - (anchoredPosition.x + (sizeDelta.x / 2));
				float marginTop = cheight / 2.0f + (anchoredPosition.y - (sizeDelta.y / 2));
				float marginBottom = cheight / 2.0f - (anchoredPosition.y + (sizeDelta.y / 2));
 
				// The vector is ordered left, bottom, right, top to match SetMargin's left, top,
				// right, bottom slots. Because the y axis points up, the value named marginBottom
				// is the gap above the rect, and it lands in the top slot.
				return new Vector4(marginLeft, marginBottom, marginRight, marginTop) * Screen.height / 1136f;
			}
			else
			{
				// Stretched anchors store offsets in sizeDelta. Example: a stretch inset 20 on
				// each side gives sizeDelta.x -40; with pivot 0.5 and position 0 this yields left
				// and right margins of 20.
				float marginLeft = -sizeDelta.x * mRect.pivot.x + anchoredPosition.x;
				float marginRight = -sizeDelta.x * (1f - mRect.pivot.x) - anchoredPosition.x;
				float marginTop = -sizeDelta.y * mRect.pivot.y + anchoredPosition.y;
				float marginBottom = -sizeDelta.y * (1f - mRect.pivot.y) - anchoredPosition.y;
 
				return new Vector4(marginLeft, marginBottom, marginRight, marginTop) * Screen.height /1136f;
			}
		}
	}
}
