/*
 * Table of FormParam rows loaded from json/form_param_table; GetFormParamTbl returns the list
 * itself, so changes to it affect the table.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;
using UnityEngine;

namespace Soccer.Common
{
	[Serializable]
	public class FormParamTblClass : BaseModel
	{
		public List<FormParam> form_param_table;
		public override string GetResourcePath(int id = 0)
		{
			return "json/form_param_table";
		}

		/// <summary>
		/// フォームテーブル（positionテーブル）の取得
		/// </summary>
		/// <returns>The form param tbl.</returns>
		public List<FormParam> GetFormParamTbl()
		{
			return this.form_param_table;
		}
	}
}
