/*
 * Builds team formations as lists of normalized position offsets, each tagged with an integer role
 * code. FormPos holds one role code and one offset. FormData holds an id, a name and the ordered
 * list of FormPos. A FormData is filled in one of four ways: from a deck or server model (slots
 * 2–11 converted from a 0–100 grid), from a local Vector2 list (indices 1–10 used as given), from
 * one of the hard-coded templates in FormTemplate.LoadOne, or left empty. GetForm loads a template
 * and returns a copy, reflected through the centre when team is 1.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using Soccer.Common;

[System.Serializable]
public class FormPos{
	//位置タイプ
	public const int TYPE_FW = 0;
	public const int TYPE_MF = 1;
	public const int TYPE_DF = 2;
	/// <summary>
	/// Role codes are plain ints rather than an enum, so any int can be stored in type. The
	/// constructors and templates here assign only MF, DF and GK; FW appears only as the default in
	/// the parameterless constructor.
	/// </summary>
	public const int TYPE_GK = 3;

	/// <summary>
	/// Starts as FW at the centre. Copy relies on this constructor and then overwrites both fields.
	/// </summary>
	public FormPos(){
		type = TYPE_FW;
		offset = Vector3.zero;
	}

	/// <summary>
	/// Stores the offset exactly as given, with no conversion. Templates and local lists use it,
	/// and they are already written in the normalized space.
	/// </summary>
	public FormPos(int posType, Vector3 offset){
		this.type = posType;
		this.offset = offset;
	}

	/// <summary>
	/// Maps a 0–100 grid to offsets. X is centred and scaled by 50, giving -1..1. Z is centred,
	/// scaled by 100 and inverted, giving 0.5..-0.5, so a larger positionZ gives a smaller z.
	/// Example: (75, 20) gives x = (75-50)/50 = 0.5 and z = (50-20)/100 = 0.3. The float literals
	/// keep integer inputs from being truncated by integer division.
	/// </summary>
	public FormPos(int posType, int positionX, int positionZ){
		this.type = posType;
		// 中心からのずれ、軸方向変更
		offset = new Vector3((positionX - 50f) / 50f, 0, (50f - positionZ) / 100f);
	}

	/// <summary>
	/// Returns a new FormPos. When rev is true it negates x and z, a point reflection through the
	/// centre with y kept. For example, (0.21, 0, -0.25) becomes (-0.21, 0, 0.25). GetForm passes
	/// true for team 1.
	/// </summary>
	public FormPos Copy (bool rev){
		FormPos membp = new FormPos ();
		if (rev) {
			// offset is a field of the Vector3 struct type, so Set changes the copy's own field in
			// place. If offset were turned into a property, Set would change only a temporary copy
			// and the offset would stay zero.
			membp.offset.Set(-offset.x, offset.y, -offset.z);
		} else {
			membp.offset.Set(offset.x, offset.y, offset.z);
		}
		// The role is carried over unchanged in both branches; mirroring moves only the position.
		membp.type = type;
		return membp;
	}

	/// <summary>
	/// One of the TYPE_ codes above; nothing range-checks it.
	/// </summary>
	public int type;
	/// <summary>
	/// Normalized offset from the centre. Every construction in this file sets y to 0.
	/// </summary>
	public Vector3 offset;
}

[System.Serializable]
public class FormData{
	/// <summary>
	/// Starts with an empty list, which Copy and LoadOne then append to. id stays 0 and name stays
	/// null unless they are set.
	/// </summary>
	public FormData(){
		form_pos = new List<FormPos>();
	}

	//このチームの選手配置を指定した場合
	public FormData(UserDeckModel.Param userDeck){
		// Reads deck slots 2 through 11, ten entries, and tags every one as MF whatever the slot.
		// Slot 1 is not read. Each pair goes through the 0–100 conversion, so form_pos[0]
		// corresponds to slot 2. id and name are left at their defaults.
		form_pos = new List<FormPos>();
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(2), userDeck.GetPositionZ(2)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(3), userDeck.GetPositionZ(3)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(4), userDeck.GetPositionZ(4)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(5), userDeck.GetPositionZ(5)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(6), userDeck.GetPositionZ(6)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(7), userDeck.GetPositionZ(7)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(8), userDeck.GetPositionZ(8)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(9), userDeck.GetPositionZ(9)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(10), userDeck.GetPositionZ(10)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, userDeck.GetPositionX(11), userDeck.GetPositionZ(11)));
	}

	//サーバからダウンロードしたフォーメーション情報を指定した場合
	public FormData(FormationModel.Param formation){
		// Same layout as the deck constructor: slots 2–11 become ten MF entries in slot order,
		// each passed through the 0–100 conversion, with id and name left unset.
		form_pos = new List<FormPos>();
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(2), formation.GetPositionZ(2)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(3), formation.GetPositionZ(3)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(4), formation.GetPositionZ(4)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(5), formation.GetPositionZ(5)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(6), formation.GetPositionZ(6)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(7), formation.GetPositionZ(7)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(8), formation.GetPositionZ(8)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(9), formation.GetPositionZ(9)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(10), formation.GetPositionZ(10)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, formation.GetPositionX(11), formation.GetPositionZ(11)));
	}

	//ローカルのフォーメーション情報を指定した場合
	public FormData(List<Vector2> formation) {
		// Reads indices 1 through 10 and skips index 0, so the list needs at least 11 elements or
		// indexing throws ArgumentOutOfRangeException. Vector2.x becomes x and Vector2.y becomes
		// z, used as given without the 0–100 conversion. Every entry is tagged MF.
		form_pos = new List<FormPos>();
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[1].x, 0, formation[1].y)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[2].x, 0, formation[2].y)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[3].x, 0, formation[3].y)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[4].x, 0, formation[4].y)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[5].x, 0, formation[5].y)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[6].x, 0, formation[6].y)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[7].x, 0, formation[7].y)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[8].x, 0, formation[8].y)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[9].x, 0, formation[9].y)));
		form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(formation[10].x, 0, formation[10].y)));
	}

	/// <summary>
	/// Produces an independent FormData. id and name are copied over. Each FormPos is copied
	/// through FormPos.Copy(rev) in the same order, into the new object's own list, so later edits
	/// to the copy's list or entries leave the source untouched.
	/// </summary>
	public FormData Copy (bool rev){
		FormData membp = new FormData ();
		membp.id = id;
		membp.name = name;
		foreach(FormPos pos in form_pos){
            membp.form_pos.Add(pos.Copy(rev));
		}
		return membp;
	}

	/// <summary>
	/// Set by LoadOne to the template's number (0–16). The model and list constructors leave it 0.
	/// </summary>
	public int id;
	/// <summary>
	/// Not unique: several templates share the same string, so id is what tells templates apart.
	/// </summary>
	public string name;
	/// <summary>
	/// Ordered positions. Index order matters to anything that matches entries to players by
	/// position in the list.
	/// </summary>
	public List<FormPos> form_pos;
}

/// <summary>
/// Holds several FormData. The list field starts null because no constructor here creates it.
/// </summary>
public class FormDataTable{
	public List<FormData> form_data_table;

}

public class FormTemplate{
	/// <summary>
	/// In LoadOne, declaration order matches the assigned ids: FORM_KICKOFF is 0 and FORM_Rsrv is
	/// 16.
	/// </summary>
	public enum Type{
		FORM_KICKOFF,
		FORM_460,
		FORM_541,
		FORM_451,
		FORM_361,
		FORM_532,
		FORM_442,
		FORM_352,
		FORM_523,
		FORM_433,
		FORM_343,
		FORM_NEW_343,
		FORM_127,
		FORM_235,
		FORM_3223,
		FORM_424,
		FORM_Rsrv,
	}
	public FormTemplate (){
	}

	/// <summary>
	/// Builds a fresh FormData on every call, so callers may change it freely. Every case adds
	/// exactly ten entries, grouped as all MF first, then DF, then GK, and every offset lies within
	/// x -1..1 and z -0.5..0.5, the range the 0–100 conversion can produce. The mix of roles comes
	/// from each entry's TYPE_ code, not from the digits of the name.
	/// </summary>
	public static FormData LoadOne(Type type){
		FormData fd = new FormData ();
		switch (type) {
		// The only case whose name is not a digit string. It includes three GK entries.
		case Type.FORM_KICKOFF://kickoff
			fd.id = 0;
			fd.name = "KickOffAtk";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.5f, 0, -0.21f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0f, 0, -0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.5f, 0, -0.2f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.3f, 0, 0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.4f, 0, 0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.6f, 0, 0.034f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.6f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.15f, 0, 0.43f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.17f, 0, 0.43f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0f, 0, 0.42f)));
			break;
		// Laid out symmetrically left to right: each nonzero x has a partner at -x with the same z
		// and role, such as 0.21 and -0.21. This template has four MF and six DF entries and no
		// GK.
		case Type.FORM_460:
			fd.id = 1;
			fd.name = "460";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.2625f, 0, -0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.2625f, 0, -0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.0f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.7f, 0, 0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.7f, 0, 0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.0f, 0, 0.20f)));
			break;
		case Type.FORM_541:
			fd.id = 2;
			fd.name = "541";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0f, 0, -0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.2625f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.2625f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.7f, 0, 0.2f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.7f, 0, 0.2f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.0f, 0, 0.35f)));
			break;
		// As in most templates, the largest z (0.35) goes to the single GK entry, and the MF
		// entries take the most negative z.
		case Type.FORM_451:
			fd.id = 3;
			fd.name = "451";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.2625f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.2625f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.525f, 0, 0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0f, 0, 0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.525f, 0, 0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0f, 0, 0.35f)));
			break;
		case Type.FORM_361:
			fd.id = 4;
			fd.name = "361";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.525f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.0f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.525f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.525f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.0f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.525f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.525f, 0, 0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.0f, 0, 0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.525f, 0, 0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0f, 0, 0.35f)));
			break;
        // Uses two GK entries side by side at ±0.2625, z 0.35, rather than one centred entry.
        case Type.FORM_532:
            fd.id = 5;
            fd.name = "532";
            fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.525f, 0, -0.25f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.0f, 0, -0.25f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.525f, 0, -0.25f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.63f, 0, -0.1f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.63f, 0, -0.1f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.0f, 0, 0.0f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.2625f, 0, 0.2f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.2625f, 0, 0.2f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.2625f, 0, 0.35f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.2625f, 0, 0.35f)));
            break;
        case Type.FORM_442:
			fd.id = 6;
			fd.name = "442";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.21f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.21f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.7f, 0, 0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.7f, 0, 0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.2625f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.2625f, 0, 0.35f)));
			break;
		case Type.FORM_352:
			fd.id = 7;
			fd.name = "352";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.525f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.0f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.525f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.2625f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.2625f, 0, -0.05f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.7f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.7f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.0f, 0, 0.15f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.2625f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.2625f, 0, 0.35f)));
			break;
		// The GK entries sit at ±0.6125, z 0.3, plus one centred at z 0.35. All three are at
		// larger z than any MF or DF entry.
		case Type.FORM_523:
			fd.id = 8;
			fd.name = "523";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.63f, 0, -0.20f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.0f, 0, -0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.2625f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.2625f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.6125f, 0, 0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.6125f, 0, 0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.0f, 0, 0.35f)));
			break;
        case Type.FORM_433:
			fd.id = 9;
			fd.name = "433";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.21f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.63f, 0, -0.2f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.63f, 0, -0.2f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0f, 0, 0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.4375f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.4375f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.35f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.35f, 0, 0.35f)));
            break;
        // Gives the same ten offsets and roles as FORM_NEW_343 and FORM_Rsrv; only id differs
        // among the three.
        case Type.FORM_343:
			fd.id = 10;
			fd.name = "343";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.525f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.525f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.21f, 0, 0.0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.21f, 0, 0.0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.7f, 0, 0.10f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.7f, 0, 0.10f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.4375f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.4375f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0f, 0, 0.35f)));
			break;
        // Offsets match FORM_343 entry for entry. Only id (11) distinguishes it, and its name is
        // also "343".
        case Type.FORM_NEW_343:
            fd.id = 11;
            fd.name = "343";
            fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.525f, 0, -0.25f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0f, 0, -0.25f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.525f, 0, -0.25f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.21f, 0, 0.0f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.21f, 0, 0.0f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.7f, 0, 0.10f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.7f, 0, 0.10f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.4375f, 0, 0.25f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.4375f, 0, 0.25f)));
            fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0f, 0, 0.35f)));
            break;
        // Spreads entries wider than most templates, up to x ±0.9, near the ±1 limit of the 0–100
        // conversion. It is not left-right symmetric, with x values such as -0.4 and 0.6.
        case Type.FORM_127:
			fd.id = 12;
			fd.name = "127";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0f, 0, -0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.4f, 0, -0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.6f, 0, -0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.6f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.6f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.9f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.3f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.5f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.9f, 0, 0.35f)));
            break;
        // Its name string is "343", the same as three other templates, so a lookup by name cannot
        // pick out this layout. Its GK entries are both at positive x, 0.4 and 0.8.
        case Type.FORM_235:
			fd.id = 13;
			fd.name = "343";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.4f, 0, -0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.4f, 0, -0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.6f, 0, -0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0f, 0, 0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.6f, 0, 0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.8f, 0, 0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.4f, 0, 0.30f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.0f, 0, 0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.4f, 0, 0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.8f, 0, 0.3f)));
            break;
        // Pairs each off-centre entry with a partner at -x of the same role, plus centre entries
        // at x 0. The three GK entries are at z 0.35.
        case Type.FORM_3223:
			fd.id = 14;
			fd.name = "3223";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.6f, 0, -0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0f, 0, -0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.6f, 0, -0.3f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.4f, 0, -0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.4f, 0, -0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.4f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.4f, 0, 0.1f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.8f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.0f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.8f, 0, 0.35f)));
            break;
        // The two MF entries with z -0.35 sit at x -0.21 and 0.2. The role on the far right (DF at
        // 0.7) differs from the one on the far left (MF at -0.7). Mirroring with Copy(true) flips
        // x, so for team 1 the MF moves to 0.7.
        case Type.FORM_424:
			fd.id = 15;
			fd.name = "424";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.21f, 0, -0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.2f, 0, -0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.7f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.7f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.3f, 0, 0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.3f, 0, 0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.9f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.9f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.3f, 0, 0.35f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.3f, 0, 0.35f)));
			break;
		// Copies FORM_343's offsets and roles exactly, with id 16 and name "343".
		case Type.FORM_Rsrv:
			fd.id = 16;
			fd.name = "343";
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0.525f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(0f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(-0.525f, 0, -0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.21f, 0, 0.0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.21f, 0, 0.0f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(0.7f, 0, 0.10f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_DF, new Vector3(-0.7f, 0, 0.10f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0.4375f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(-0.4375f, 0, 0.25f)));
			fd.form_pos.Add(new FormPos(FormPos.TYPE_GK, new Vector3(0f, 0, 0.35f)));
			break;
        // An int cast to Type that matches no case returns a FormData with id 0, a null name and
        // an empty list. Callers that index form_pos must check its count.
        default:
			break;
		}
        return fd;
	}

	/// <summary>
	/// Loads the template and returns a copy that is mirrored only when team equals 1. Any other
	/// value, including 0 or 2, gives an unmirrored copy. Example with FORM_442: the first entry
	/// (0.21, 0, -0.25) stays as it is for team 0 and becomes (-0.21, 0, 0.25) for team 1, still
	/// tagged MF.
	/// </summary>
	public static FormData GetForm(Type type, int team){
		FormData fd = LoadOne (type);
		return fd.Copy (team == 1);
	}
}
