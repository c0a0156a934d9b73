/*
 * Parses a tagged comma list into dribble-course positions and stamina settings. A tag selects the
 * current record type, and values are then read in pairs (or the type's own width) until another
 * tag appears. One tag can therefore prefix several records: "ob,1,2,3,4" adds two OB points.
 * Position records are converted by x - 32, a fixed height of 0.3 and z = 47 - raw. For example,
 * the pair "32,40" becomes (0, 0.3, 7). The lists keep data order.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common
{
	public class SpeedDribblePlaceInfo
	{
		public List<Vector3> obPos = new List<Vector3>();// OB
		public List<Vector3> osPos = new List<Vector3>();// OS
		public List<Vector3> stPos = new List<Vector3>();// ST
		public List<Vector3> rePos = new List<Vector3>();// RE
		public List<Vector3> re1Pos = new List<Vector3>();// RE1
		public List<Vector3> re2Pos = new List<Vector3>();// RE2
		public List<Vector3> re3Pos = new List<Vector3>();// RE3
		public List<Vector3> crPos = new List<Vector3>();// CR
		public List<Vector3> cyPos = new List<Vector3>();// CY
		public List<Vector3> cbPos = new List<Vector3>();// CB
		public List<Vector3> lPos = new List<Vector3>();// L
		/// <summary>
		/// Each "p" record adds one entry holding exactly two converted points.
		/// </summary>
		public List<AreaPosInfo> arPos = new List<AreaPosInfo>();// AR
		public List<Vector3> gPos = new List<Vector3>();// G

		/// <summary>
		/// Filled by the "cs" tag. A later "cs" record overwrites an earlier one.
		/// </summary>
		public int crType;
		public float crValue;

		/// <summary>
		/// The rs1/rs2/rs3 tags fill these pairs, in the same way cs fills crType/crValue.
		/// </summary>
		public int re1Type;
		public float re1Value;

		public int re2Type;
		public float re2Value;

		public int re3Type;
		public float re3Value;

		/// <summary>
		/// Stays true unless an "hr" record supplies 0.
		/// </summary>
		public bool roundHealingRepop = true;

		/// <summary>
		/// Values after a tag are parsed without checking for another tag. Each record must
		/// therefore hold exactly its type's count of numbers: 2 for positions, 4 for "p", an int
		/// and a float for cs/rs*, and 1 for hr.
		/// </summary>
		public SpeedDribblePlaceInfo(string placeInfo)
		{
			//OB, 32,47, OS, 32,47, ST, 32,40, RE, 32,31, P, 0,0, P, 0,0	エリア名 座標,エリア名 座標,エリア名 座標
			string[] value = placeInfo.Split(new char[] { ',' });

			AreaPosInfo areaPosInfo = null;
			int        areaType     = -1;
			// Each pass reads one tag or none, then always consumes values for the current type,
			// so at least one recognised tag must come first; a leading value with type -1 is
			// skipped without being read.
			for (int cnt = 0; cnt < value.Length; )
			{
				// Tags are matched case-sensitively and only in lowercase. A value that is not a
				// tag leaves the current type in place, which lets the same tag continue.
				switch (value[cnt])
				{
					case "ob" :
						areaType = 0;
						cnt++;
						break;
					case "os" :
						areaType = 1;
						cnt++;
						break;
					case "st" :
						areaType = 2;
						cnt++;
						break;
					case "re" :
						areaType = 3;
						cnt++;
						break;
					case "cr" :
						areaType = 4;
						cnt++;
						break;
					case "cy" :
						areaType = 5;
						cnt++;
						break;
					case "cb" :
						areaType = 6;
						cnt++;
						break;
					case "p" :
						areaType = 7;
						cnt++;
						break;
					case "l" :
						areaType = 8;
						cnt++;
						break;
					case "g" :
						areaType = 9;
						cnt++;
						break;
					case "re1" :
						areaType = 10;
						cnt++;
						break;
					case "re2" :
						areaType = 11;
						cnt++;
						break;
					case "re3" :
						areaType = 12;
						cnt++;
						break;
					case "cs" :	// Change Stamina
						areaType = 13;
						cnt++;
						break;
					case "rs1" :	// Recovery Stamina
						areaType = 14;
						cnt++;
						break;
					case "rs2" :	// Recovery Stamina
						areaType = 15;
						cnt++;
						break;
					case "rs3" :	// Recovery Stamina
						areaType = 16;
						cnt++;
						break;
					case "hr" :	// Healing rebop
						areaType = 17;
						cnt++;
						break;
				}

				// Uses the type from this pass or from an earlier tag. The cursor is only ever
				// moved forward, so the loop always ends.
				switch (areaType)
				{
					case 0: // OB
						obPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 1: // OS
						osPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 2: // ST
						stPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 3: // RE
						rePos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 4: // CR
						crPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 5: // CY
						cyPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 6: // CB
						cbPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 7: // P
						// A fresh entry is created for each "p" record, so repeated "p" records
						// never share points.
						areaPosInfo = new AreaPosInfo();
						arPos.Add(areaPosInfo);
						areaPosInfo.pPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						areaPosInfo.pPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 8: // L
						lPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 9: // G
						gPos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 10: // RE1
						re1Pos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 11: // RE2
						re2Pos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 12: // RE3
						re3Pos.Add(new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture) - 32, 0.3f, 47 - float.Parse(value[cnt++], CultureInfo.InvariantCulture)));
						break;
					case 13: // CS
						// Although the tag is "cs", these values go into crType and crValue.
						crType  = int.Parse(value[cnt++]);
						crValue = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
						break;
					case 14: // RES1
						re1Type  = int.Parse(value[cnt++]);
						re1Value = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
						break;
					case 15: // RES2
						re2Type  = int.Parse(value[cnt++]);
						re2Value = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
						break;
					case 16: // RES3
						re3Type  = int.Parse(value[cnt++]);
						re3Value = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
						break;
					case 17: // HR
						// Any nonzero integer means true.
						roundHealingRepop = int.Parse(value[cnt++]) == 0 ? false : true;
						break;
					default:
						// Reached only while no tag has been seen. The value is skipped.
						cnt++;
						break;
				}
			}
		}

		public class AreaPosInfo
		{
			public List<Vector3> pPos = new List<Vector3>();
			public AreaPosInfo()
			{
			}
		}
	}
}
