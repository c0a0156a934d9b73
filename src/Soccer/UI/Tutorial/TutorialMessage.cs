/*
 * Holds tutorial message entries: a serializable base with the text and layout flags for one
 * message, and a subclass that adds an action and a per-message end callback. CopyListFromPortable
 * turns a list of base entries, such as one loaded from tutorial data, into full entries that each
 * start with their own empty callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Soccer.UI.Tutorial
{
	//===========================================================================
	[System.Serializable]
	public class TutorialMessagePortable
	{
		public TutorialMessagePortable(){}
		/// <summary>
		/// Copies field by field. The sprite reference is shared with the source, not duplicated.
		/// </summary>
		public TutorialMessagePortable(TutorialMessagePortable src)
		{
			message = src.message;
			is_anchor_left = src.is_anchor_left;
			is_anchor_right = src.is_anchor_right;
			is_upwindow = src.is_upwindow;
			is_arrow = src.is_arrow;
			is_arrowup = src.is_arrowup;
			anim_id = src.anim_id;
			arrow_pos = src.arrow_pos;
			image = src.image;
			image_pos = src.image_pos;
		}

		/// <summary>
		/// -1 means the message leaves the navigator animation unchanged. Any other value is sent
		/// as the AnimNo animator parameter when the message is shown.
		/// </summary>
		public int anim_id = -1;

		public string message;
		public bool is_anchor_left;
		public bool is_anchor_right;
		public bool is_upwindow;
		public bool is_arrow;
		public bool is_arrowup;
		public Vector2 arrow_pos;
		public Sprite image;
		public Vector2 image_pos;
	}

	//===========================================================================
	[System.Serializable]
	public class TutorialMessage : TutorialMessagePortable
	{
		public System.Action exec;

		public UnityEvent end_message_callback;

		public TutorialMessage(){}
		public TutorialMessage(TutorialMessage src)
		{
			message = src.message;
			is_anchor_left = src.is_anchor_left;
			is_anchor_right = src.is_anchor_right;
			is_upwindow = src.is_upwindow;
			is_arrow = src.is_arrow;
			is_arrowup = src.is_arrowup;
			anim_id = src.anim_id;
			arrow_pos = src.arrow_pos;
			image = src.image;
			image_pos = src.image_pos;
			exec = src.exec;
			end_message_callback = src.end_message_callback;
		}
		/// <summary>
		/// Builds a runnable entry from a base one. exec starts null and the end callback is a new
		/// empty event, so listeners added later never reach the source data.
		/// </summary>
		public TutorialMessage(TutorialMessagePortable src)
		{
			message = string.Copy(src.message);
			is_anchor_left = src.is_anchor_left;
			is_anchor_right = src.is_anchor_right;
			is_upwindow = src.is_upwindow;
			is_arrow = src.is_arrow;
			is_arrowup = src.is_arrowup;
			anim_id = src.anim_id;
			arrow_pos = src.arrow_pos;
			image = src.image;
			image_pos = src.image_pos;
			exec = null;
			end_message_callback = new UnityEvent();
		}

		/// <summary>
		/// Makes one new entry per input, in the same order. An empty input gives an empty list.
		/// </summary>
		public static List<TutorialMessage>CopyListFromPortable(List<TutorialMessagePortable> p)
		{
			var tL = new List<TutorialMessage>(p.Count);

			for(int i = 0;i < p.Count;i++)
			{
				tL.Add( new TutorialMessage(p[i]) );
			}

			return tL;
		}
	}
}
