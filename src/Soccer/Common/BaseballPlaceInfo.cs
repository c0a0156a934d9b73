/*
 * Parses one comma-separated string into a stage layout: four base positions, groups of placed
 * objects, kick definitions and a kick-use table. The constructor passes a single cursor through
 * AddBasePos, AddPlace, AddKickData and AddKickUse in that order. Each method reads its own count
 * header, consumes its fields and returns the advanced cursor, so the sections must appear in the
 * string in exactly this order. Nested records use colons inside one comma field. A malformed
 * number makes int.Parse or float.Parse throw, and construction fails.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// キックデータ
	/// </summary>
	public class BB_KickData
	{
		public string mName;
		public int mKickId0;
		public int mKickId1;
		public int mKickType;
		public int mCardRarity;
		public float mDistanceMin;
		/// <summary>
		/// Both distances are parsed with the invariant culture, so the data must use '.' as the
		/// decimal point.
		/// </summary>
		public float mDistanceMax;

		/// <summary>
		/// Stays white unless the kick record has an eighth field of exactly six hex digits.
		/// </summary>
		public Color mGuideColor   = Color.white;
		/// <summary>
		/// Defaults to 1. When the record supplies it, the record holds ten times the value as an
		/// integer.
		/// </summary>
		public float mDistanceCurve = 1;
		public bool mCurve = false;
	}

	public class BB_KickUse
	{
		/// <summary>
		/// Indexed [line, slot]. Any slot a line does not list holds -1.
		/// </summary>
		public int[,] mKickIds;
	}

	public class BB_LotBase
	{
		public int mLotBase;
		public int mLotFw;
		public int mLotMf;
		public int mLotDf;
		public int mLotGk;
	}

	public class BB_PlaceBase
	{
		public int       mType;
		/// <summary>
		/// X has already been shifted by -72 from the raw value, and Y is always 0.
		/// </summary>
		public Vector3 mPosition;
		/// <summary>
		/// True only when the record gave a rotation other than -1. Otherwise mRotationY stays 0.
		/// </summary>
		public bool    mChangeRot;
		public float   mRotationY;
		/// <summary>
		/// Set for records with five or more fields. Any scale axis the record omits is 1.
		/// </summary>
		public bool    mChangeScale;
		public Vector3 mScale;
		/// <summary>
		/// Taken from the text after '_' in the type field, or 0 when the field has no '_'.
		/// </summary>
		public int     mDepth;
	}

	public class BB_Place
	{
		public List<BB_PlaceBase> mPalces = new List<BB_PlaceBase>();
	}

	/// <summary>
	/// ピンボールの場所情報
	/// </summary>
	public class BaseballPlaceInfo
	{
		public List<Vector3> mBasePos = new List<Vector3>();
		public List<BB_KickData> mKickDatas = new List<BB_KickData>();
		public BB_KickUse mKickUse = new BB_KickUse();
		public List<BB_Place> mFiledPlaces = new List<BB_Place>();

		public BaseballPlaceInfo(string placeInfo)
		{
			// Nested records are colon-separated inside a single comma field, so a kick name
			// cannot contain ',' or ':'.
			string[] ts = placeInfo.Split(new char[] { ',' });

			int count = 0;
			count = AddBasePos(count, ts, mBasePos);
			count = AddPlace(count, ts, mFiledPlaces);
			count = AddKickData(count, ts, mKickDatas);
			AddKickUse(count, ts, mKickUse);
		}

		/// <summary>
		/// Reads a count, then that many colon records: name, two ids, type, rarity, min and max
		/// distance. Any further fields are optional and are applied only when present.
		/// </summary>
		private int AddKickData(int count, string[] ts, List<BB_KickData> kickDatas)
		{
			int kickDataNum = int.Parse(ts[count++]);
			for (int i = 0; i < kickDataNum; i++)
			{
				string[] info = ts[count++].Split(new char[] { ':' });
				BB_KickData data    = new BB_KickData();
				data.mName        = info[0];
				data.mKickId0      = int.Parse(info[1]);
				data.mKickId1      = int.Parse(info[2]);
				data.mKickType     = int.Parse(info[3]);
				data.mCardRarity   = int.Parse(info[4]);
				data.mDistanceMin = float.Parse(info[5], CultureInfo.InvariantCulture);
				data.mDistanceMax = float.Parse(info[6], CultureInfo.InvariantCulture);
				if(info.Length > 7)
				{
					string colStr = info[7];
					if (colStr.Length == 6)
					{
						string red = colStr.Substring(0, 2);
						string gre = colStr.Substring(2, 2);
						string blu = colStr.Substring(4, 2);
						// Each hex pair is divided by 255. For example, "FF8000" gives roughly (1,
						// 0.502, 0).
						Color col = new Color(int.Parse(red, System.Globalization.NumberStyles.AllowHexSpecifier) / 255f,
							int.Parse(gre, System.Globalization.NumberStyles.AllowHexSpecifier) / 255f,
							int.Parse(blu, System.Globalization.NumberStyles.AllowHexSpecifier) / 255f);
						data.mGuideColor = col;
					}
				}
				if (info.Length > 8)
				{
					// For example, a stored 15 becomes a curve of 1.5.
					data.mDistanceCurve = int.Parse(info[8]) / 10.0f;
				}
				if (info.Length > 9)
				{
					// Any nonzero integer turns the curve flag on.
					data.mCurve = int.Parse(info[9]) == 0 ? false : true;
				}
				kickDatas.Add(data);
			}

			return count;
		}
		private int AddKickUse(int count, string[] ts, BB_KickUse kickUse)
		{
			// Reads the line count and the slots per line, then one colon record per line. Fields
			// beyond the slot count are ignored.
			int kickLine = int.Parse(ts[count++]);
			int kickNum = int.Parse(ts[count++]);
			kickUse.mKickIds = new int[kickLine, kickNum];
			for (int i = 0; i < kickUse.mKickIds.GetLength(0); i++)
			{
				string[] info = ts[count++].Split(new char[] { ':' });
				for (int j = 0; j < kickNum; j++)
				{
					// Short lines are padded. With 3 slots, "5:7" becomes [5, 7, -1].
					if(j < info.Length)
					{
						kickUse.mKickIds[i, j] = int.Parse(info[j]);
					}
					else
					{
						kickUse.mKickIds[i, j] = -1;
					}
				}
			}

			return count;
		}

		/// <summary>
		/// Splits at the first '_'. "12_3" gives type 12 and depth 3, while "12" gives type 12 and
		/// depth 0. The text after the '_' must parse as a single integer.
		/// </summary>
		private void SetStringToTypeAndDepth(string str, out int type, out int depth)
		{
			int useIndex = str.IndexOf("_");
			if (useIndex == -1)
			{
				type = int.Parse(str);
				depth = 0;
			}
			else
			{
				type = int.Parse(str.Substring(0, useIndex));
				int depthLength = str.Length - (useIndex + 1);
				depth = int.Parse(str.Substring(useIndex + 1, depthLength));
			}
		}
		/// <summary>
		/// Reads the group count. For each group it reads an entry count, then that many colon
		/// records. Each record is added to its group before it is parsed.
		/// </summary>
		private int AddPlace(int count, string[] ts, List<BB_Place> places)
		{
			int placeNum = int.Parse(ts[count++]);
			for (int i = 0; i < placeNum; i++)
			{
				int putNum = int.Parse(ts[count++]);
				BB_Place place = new BB_Place();
				places.Add(place);
				for (int j = 0; j < putNum; j++)
				{
					string[] info = ts[count++].Split(new char[] { ':' });
					BB_PlaceBase pb = new BB_PlaceBase();
					place.mPalces.Add(pb);
					float rot = -1;
					// The field count picks the layout. A record with fewer than 3 or more than 7
					// fields stays in the list with all default values.
					switch (info.Length)
					{
						case 3:
							SetStringToTypeAndDepth(info[0], out pb.mType, out pb.mDepth);
							// For example, "4_2:10:5" gives type 4, depth 2 and position (-62, 0,
							// 5).
							pb.mPosition = new Vector3(float.Parse(info[1], CultureInfo.InvariantCulture) - 72, 0, float.Parse(info[2], CultureInfo.InvariantCulture));
							break;
						case 4:
							SetStringToTypeAndDepth(info[0], out pb.mType, out pb.mDepth);
							rot = float.Parse(info[1], CultureInfo.InvariantCulture);
							// -1 is the marker for "keep the default rotation". This is an exact
							// float comparison.
							if (rot != -1)
							{
								pb.mChangeRot = true;
								pb.mRotationY = rot;
							}
							pb.mPosition = new Vector3(float.Parse(info[2], CultureInfo.InvariantCulture) - 72, 0, float.Parse(info[3], CultureInfo.InvariantCulture));
							break;
						case 5:
							SetStringToTypeAndDepth(info[0], out pb.mType, out pb.mDepth);
							rot = float.Parse(info[1], CultureInfo.InvariantCulture);
							if (rot != -1)
							{
								pb.mChangeRot = true;
								pb.mRotationY = rot;
							}
							pb.mChangeScale = true;
							// With five fields, only the X scale is read, and Y and Z stay at 1.
							pb.mScale = new Vector3(float.Parse(info[2], CultureInfo.InvariantCulture), 1, 1);
							pb.mPosition = new Vector3(float.Parse(info[3], CultureInfo.InvariantCulture) - 72, 0, float.Parse(info[4], CultureInfo.InvariantCulture));
							break;
						case 6:
							SetStringToTypeAndDepth(info[0], out pb.mType, out pb.mDepth);
							rot = float.Parse(info[1], CultureInfo.InvariantCulture);
							if (rot != -1)
							{
								pb.mChangeRot = true;
								pb.mRotationY = rot;
							}
							pb.mChangeScale = true;
							pb.mScale = new Vector3(float.Parse(info[2], CultureInfo.InvariantCulture), float.Parse(info[3], CultureInfo.InvariantCulture), 1);
							pb.mPosition = new Vector3(float.Parse(info[4], CultureInfo.InvariantCulture) - 72, 0, float.Parse(info[5], CultureInfo.InvariantCulture));
							break;
						case 7:
							SetStringToTypeAndDepth(info[0], out pb.mType, out pb.mDepth);
							rot = float.Parse(info[1], CultureInfo.InvariantCulture);
							if (rot != -1)
							{
								pb.mChangeRot = true;
								pb.mRotationY = rot;
							}
							pb.mChangeScale = true;
							pb.mScale = new Vector3(float.Parse(info[2], CultureInfo.InvariantCulture), float.Parse(info[3], CultureInfo.InvariantCulture), float.Parse(info[4], CultureInfo.InvariantCulture));
							pb.mPosition = new Vector3(float.Parse(info[5], CultureInfo.InvariantCulture) - 72, 0, float.Parse(info[6], CultureInfo.InvariantCulture));
							break;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Reads exactly four x/z pairs (eight values) with Y fixed at 0. There is no count header.
		/// </summary>
		private int AddBasePos(int count, string[] ts, List<Vector3> basePos)
		{
			Vector3 pos = new Vector3(float.Parse(ts[count++], CultureInfo.InvariantCulture), 0, float.Parse(ts[count++], CultureInfo.InvariantCulture));
			basePos.Add(pos);

			pos = new Vector3(float.Parse(ts[count++], CultureInfo.InvariantCulture), 0, float.Parse(ts[count++], CultureInfo.InvariantCulture));
			basePos.Add(pos);

			pos = new Vector3(float.Parse(ts[count++], CultureInfo.InvariantCulture), 0, float.Parse(ts[count++], CultureInfo.InvariantCulture));
			basePos.Add(pos);

			pos = new Vector3(float.Parse(ts[count++], CultureInfo.InvariantCulture), 0, float.Parse(ts[count++], CultureInfo.InvariantCulture));
			basePos.Add(pos);

			return count;
		}
	}
}
