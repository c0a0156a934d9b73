/*
 * Extends PersonModel's Param with field-player and goalkeeper variants of model type, uniform id
 * and captain mark number, plus fixed spike and glove names and a birthday string.
 */
using UnityEngine;

namespace Soccer.Common
{
	public class PersonCustomModel : PersonModel
	{
		/// <summary>
		/// Hides PersonModel.Param, and because it derives from it, it still has IsGK.
		/// </summary>
		public new class Param : PersonModel.Param
		{
			public CharaLoadDataPlayer.ModelType _mtFP;
			public CharaLoadDataPlayer.ModelType _mtGK;
			public int _uFP;
			public int _uGK;
			public string _snf;
			public string _gnf;
			public string _bdst;
			public int _cmnFP;
			public int _cmnGK;

			public CharaLoadDataPlayer.ModelType ModelTypeFP { get{ return this._mtFP; } set{ this._mtFP = value; } }
			public CharaLoadDataPlayer.ModelType ModelTypeGK { get{ return this._mtGK; } set{ this._mtGK = value; } }
			public int UniformIdFP { 
				get{ 
					return this._uFP; 
				} 
				set{ 
					this._uFP = value; 
				} 
			}
			public int UniformIdGK { 
				get{ 
					return this._uGK; 
				} 
				set{ 
					this._uGK = value; 
				} 
			}
			public string SpikeNameFix { get{ return this._snf; } set{ this._snf = value; } }
			public string GloveNameFix { get{ return this._gnf; } set{ this._gnf = value; } }

			public string BirthDayString { get{ return this._bdst; } set{ this._bdst = value; } }

			public int captainMarkNoFP { get{ return this._cmnFP; } set{ this._cmnFP = value; } }
			public int captainMarkNoGK { get{ return this._cmnGK; } set{ this._cmnGK = value; } }
		}

		/// <summary>
		/// Declared new, so it hides PersonModel.result, and code holding the object as a
		/// PersonModel reads the base field, which is a separate slot from this one.
		/// </summary>
		public new Param result;
	}
}
