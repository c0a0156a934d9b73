/*
 * Gacha cabinet model whose Param extends the base with lists of gachas, cards, persons and mini
 * banner strings; it adds no logic of its own.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public class GachaCabinetModel : GachaCabinetModelAbstract
	{
		public GachaCabinetModel()
		{
		}

		[Serializable]
		public class Param : GachaCabinetModelAbstract.Param
		{
			public List<GachaModelAbstract.Param> gachas;
			public List<CardModel.Param> cards;
			public List<PersonCustomModel.Param> persons;
			public List<string> showMiniBanners;
		}
	}
}
