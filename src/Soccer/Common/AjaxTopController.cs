/*
 * Wraps the top endpoints. Top posts an empty form and returns server timing, version numbers and
 * setting strings, and exposes the two time strings as parsed DateTime properties. Dummy posts the
 * dummy action and gets back an empty Param.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/top のAPI
	/// </summary>
	public class AjaxTopController : AjaxController<AjaxTopController>
	{
		protected override string GetControllerName()
		{
			return "top";
		}

		public class Dummy
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("dummy", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
				}
			}
		}

		/// <summary>
		/// 起動時の開始データ
		/// </summary>
		public class Top
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("top", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string serverTime;		// サーバー時刻 (ISO 8601)
					public string startAt;			// 開始時刻 (ISO 8601)
					public int delayMillseconds;
					public int versionId;
					public int optVersion;
					public int closeStatus;
					public string forceURL;
					public string abc;
					public bool isFailedLogin;
					public int soundSourceSettingVersion;
					public string soundSourceSettings;
					public int uniformVersion;
					public string uniforms;
					public int townMasterVersion;
					public string townMaster;

					/// <summary>
					/// Parsed on every read with the invariant culture, not cached. A null string
					/// throws ArgumentNullException and a malformed one throws FormatException. An
					/// ISO 8601 value carrying an offset or Z comes back converted to local time.
					/// </summary>
					public DateTime ServerTime { get { return DateTime.Parse(serverTime, System.Globalization.CultureInfo.InvariantCulture); } }
					public DateTime StartAt { get { return DateTime.Parse(startAt, System.Globalization.CultureInfo.InvariantCulture); } }
					/// <summary>
					/// Returns the raw field as is; unlike the two times, it needs no parsing.
					/// </summary>
					public int DelayMillseconds { get { return delayMillseconds; } }
				}
			}
		}
	}
}
