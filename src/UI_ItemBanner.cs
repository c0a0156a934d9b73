/*
 * Keeps a list of active item-effect banners, at most one per banner type, and cycles through them
 * on the server clock. Update calls UpdateBanner about once a second, and every fifth call
 * advances to the next entry and shows it on the ItemBanner whose index equals its BannerType,
 * hiding the others. If any entry is past expiry, it asks the header to rebuild item effects
 * instead; with no entries, all banners are hidden.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Soccer.Common;


public class UI_ItemBanner : MonoBehaviour{
	public enum BannerType
	{
		EXP,
		SPIRITS,
		GOLD,
		CRYSTAL
	} ;

	public enum MultipleType
	{
		DOUBLE,
		TRIPLE,
		QUINTUPLE
	} ;

    [SerializeField]
    private ItemBanner[] mItemEffectList;

	private DateTime baseTime ;
	private List<BannerData> banners = new List<BannerData>() ;

	private int bannerIndex = -1;
	private int bannerIndexPrev = -1;
	private int changeTimeRest;

	private float secondTimer;

	void Start () {
		// Expiry values are seconds after this epoch, converted to local time, and they are
		// compared with GetServerNow.
		baseTime = new DateTime (1970, 1, 1 , 0, 0, 0).ToLocalTime();
		changeTimeRest = 0;
	}

	void Update () {

		secondTimer += Time.deltaTime;
		if (secondTimer > 1f) {
			secondTimer -= 1;
			UpdateBanner();
		}
	}

	public void ClearBanners() {
		banners.Clear() ;
	}

	// アイテム効果の追加
    public void AddData(BannerType bannerType, MultipleType multipleType, long expiredTime, long usedTime)
    {
		BannerData banner = new BannerData() ;
		banner.bannerType = bannerType ;
		banner.mulitpleType = multipleType ;
		banner.expiredTime = expiredTime ;
		// maxTime is the full span from use to expiry and becomes the gauge denominator in
		// ItemBanner: used at 1000 and expiring at 4600 gives 3600.
		banner.maxTime = expiredTime - usedTime;
		this.AddData(banner);
    }

	public void AddData( BannerData d )
    {
		if (!DataManager.I.TimeData.IsInTime(d.expiredTime)) {	// 有効期限外
			return ;
		}
		
		// 有効期限は超えていないもの
		// 添え字が小さい方が倍率が低い。かぶりがある場合は
		BannerData current = banners.Find( p => p.bannerType == d.bannerType ) ;
		if (current != null) {
			// Only a strictly higher current multiplier keeps the old entry; a current TRIPLE
			// blocks a new DOUBLE, but an equal TRIPLE replaces it.
			if ((int)current.mulitpleType > (int)d.mulitpleType) {
				// 追加しようとしてしものより現在のものの方が倍率がよい時は追加しない
				return ;
			}
			banners.Remove(current);
		}
		banners.Add(d);
		// Setting the timer to 1 makes the next Update run UpdateBanner at once.
		secondTimer = 1f ;
    }

	private void UpdateBanner()
	{
		if (banners.Count > 0) {
			DateTime realTime = DataManager.I.TimeData.GetServerNow();

			if (banners.Where( p => baseTime + TimeSpan.FromSeconds( p.expiredTime) < realTime ).Any()) {
				// 有効期限が切れているものがあった場合。ヘッダー情報が作られていないことを確認したことになる
				UIManager.I.UIHeader.SetItemEffects() ;
				changeTimeRest = 0;
				return ;
			}

			int bannerCount = banners.Count ;
			changeTimeRest -- ;
			bannerIndexPrev = bannerIndex ;
			if (changeTimeRest <= 0) {
				changeTimeRest = 5 ;
				bannerIndex ++;
				// The modulo wraps the index, so with 3 entries it runs 0, 1, 2, 0; Max keeps it
				// from going below 0.
				bannerIndex =  Mathf.Max(0, bannerIndex)  %  bannerCount ;

				ShowBanner(banners[bannerIndex], realTime) ;
			}
		} else {
			changeTimeRest = 0;
			ShowBanner(null, DataManager.I.TimeData.GetServerNow()) ;
		}
	}


	private void ShowBanner( BannerData banner , DateTime realTime ) {
		if (banner == null) {
			for (int i = 0; i < mItemEffectList.Length; i++) {
				mItemEffectList [i].SetVisible (false);
			}
			return ;
		}

		DateTime expire = baseTime + TimeSpan.FromSeconds( banner.expiredTime) ;
		float rest = (float)(expire - realTime).TotalSeconds ;
		mItemEffectList [(int)banner.bannerType].SetData (banner.mulitpleType, rest , banner.maxTime) ;
		for (int i = 0; i < mItemEffectList.Length; i++) {
			mItemEffectList [i].SetVisible (i == (int)banner.bannerType);
		}
	}

	public class BannerData {
		public BannerType bannerType ;
		public MultipleType mulitpleType ;
		public long expiredTime ;
		public long maxTime ;
	}
}
