// Stand-in for the game's server: builds each action's reply in the shape of the game's model classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using Soccer.Common;

namespace GameServer
{
	/// <summary>
	/// The reply of ajax/{controller}/{action}: {"error":{"code":0,...},"result":Param}. The Param is the
	/// action's own model Param with its objects and lists present, and the values set below.
	/// </summary>
	public static class Replies
	{
		private const int MAX_DEPTH = 4;

		private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
		};

		/// <param name="userHash">the account's hash that the reply hands out (user/create, logins), or null</param>
		public static string Build(string controller, string action, NameValueCollection form, string token, string userHash)
		{
			Type param = FindResultType(controller, action);
			if (param == null)
			{
				return "{\"error\": {\"code\": " + (int)Soccer.Network.Error.InvalidURL + ", \"message\": \"no action " + controller + "/" + action + "\"}}";
			}
			object result = Create(param, 0);
			Fill(controller + "/" + action, result, form, token);
			string account = userHash == null ? "" : "\"userHash\": \"" + userHash + "\", ";
			return "{\"error\": {\"code\": 0, \"message\": \"\"}, " + account + "\"result\": " + JsonSerializer.Serialize(result, param, s_Options) + "}";
		}

		/// <summary>
		/// The Param type that the action's Action(..., Action&lt;Param&gt; success, ...) hands to its caller.
		/// </summary>
		private static Type FindResultType(string controller, string action)
		{
			Type type = typeof(BaseModel).Assembly.GetType("Soccer.Common.Ajax" + char.ToUpperInvariant(controller[0]) + controller.Substring(1) + "Controller");
			Type nested = type == null ? null : type.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, action, StringComparison.OrdinalIgnoreCase));
			MethodInfo method = nested == null ? null : nested.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == "Action").OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
			if (method == null)
			{
				return null;
			}
			ParameterInfo success = method.GetParameters().First(p => p.ParameterType.IsGenericType && p.ParameterType.GetGenericTypeDefinition() == typeof(Action<>));
			return success.ParameterType.GetGenericArguments()[0];
		}

		/// <summary>
		/// A new instance whose class fields, lists and maps are present (not null).
		/// </summary>
		private static object Create(Type type, int depth)
		{
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (type.IsValueType || type == typeof(string) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null || typeof(UnityEngine.Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
			{
				return null;
			}
			object value;
			try
			{
				value = Activator.CreateInstance(type);
			}
			catch (Exception)
			{
				return null;
			}
			if (depth >= MAX_DEPTH || value is IEnumerable)
			{
				return value;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.GetValue(value) == null && !field.IsInitOnly)
				{
					field.SetValue(value, Create(field.FieldType, depth + 1));
				}
			}
			return value;
		}

		/// <summary>
		/// The values that the boot and the game's screens read.
		/// </summary>
		private static void Fill(string path, object result, NameValueCollection form, string token)
		{
			string now = DateTime.Now.ToString("s", CultureInfo.InvariantCulture);
			Set(result, "serverTime", now);
			Set(result, "startAt", now);
			Set(result, "versionId", 1);
			Set(result, "optVersion", 1);
			foreach (string name in form.AllKeys)
			{
				Set(result, name, form[name]);
			}
			if (path == "top/top")
			{
				// The boot stores these tables (as {"val": ...}) when its version differs from the server's (1).
				SendTable(result, form, "soundSourceSetting", "soundSourceSettings", "{\"val\": []}");
				SendTable(result, form, "uniform", "uniforms", "{\"val\": " + JsonSerializer.Serialize(BaseModel.Load<UniformsModel>().uniforms, s_Options) + "}");
				object master = Create(typeof(AjaxTownController.Master.Model.Param), 0);
				SendTable(result, form, "townMaster", "townMaster", "{\"val\": " + JsonSerializer.Serialize(master, master.GetType(), s_Options) + "}");
			}
			if (path == "tutorial/clear")
			{
				// the step just saved (SetProgress and Visit read it back from user.tutorial)
				((AjaxTutorialController.Clear.Model.Param)result).user.tutorial.btn = int.Parse(form["newProg"]);
			}
			if (path == "quest/clear")
			{
				// the result screen (QuestResultData) reads the stage's three sub-missions, their states and the level table
				var clear = (AjaxQuestController.Clear.Model.Param)result;
				foreach (int id in new[] { clear.questStage.SubMissionId1, clear.questStage.SubMissionId2, clear.questStage.SubMissionId3 })
				{
					clear.submissions[id] = new SubMissionModel.Param();
				}
				clear.preSubMissionStates = new List<bool> { false, false, false };
				clear.nowSubMissionStates = new List<bool> { false, false, false };
				clear.expLevels = new List<LevelUserExperienceModelAbstract.Param> { new LevelUserExperienceModelAbstract.Param { Level = 1 } };
			}
			if (path.EndsWith("Validate"))
			{
				// the text checked is the one sent: usernameValidate (inputName), nameValidate and commentValidate (inputText)
				Set(result, "userName", form["inputName"]);
				Set(result, "name", form["inputText"]);
				Set(result, "comment", form["inputText"]);
			}
		}

		private static void SendTable(object result, NameValueCollection form, string name, string field, string json)
		{
			if (form["_" + name + "Version"] != "1")
			{
				Set(result, name + "Version", 1);
				Set(result, field, json);
			}
		}

		/// <summary>
		/// Sets a field of that name when the Param has one, converting the text value.
		/// </summary>
		private static void Set(object target, string name, object value)
		{
			FieldInfo field = name == null ? null : target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field == null)
			{
				return;
			}
			try
			{
				field.SetValue(target, field.FieldType == typeof(bool) ? value.ToString() == "1" || value.ToString() == "True" : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
			}
			catch (Exception)
			{
			}
		}

		private static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
			{
				return;
			}
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				if (!(info.Properties[i].AttributeProvider is FieldInfo))
				{
					info.Properties.RemoveAt(i);
				}
			}
		}
	}
}
