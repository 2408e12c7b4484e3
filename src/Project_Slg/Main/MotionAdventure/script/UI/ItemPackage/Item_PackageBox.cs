/*
 * Drives one inventory or pet grid cell: it finds its child widgets once, then fills them from
 * either a Goods or a PetData record. InitCompnet must run before anything else, because it
 * resolves the child references every other method uses; each later call also resets the cell to
 * empty. A per-frame caller drives UpCD, which ticks both the item cooldown bar and an optional
 * countdown timer. Cooldown state (useTime, CDTime, bCD) comes from SetCDTime or the SetCoolTimeBy
 * methods, which work out the seconds remaining. When the cooldown ends, the main player's stored
 * cooldown for the item is deleted.
 */
using UnityEngine;

public class Item_PackageBox : MonoBehaviour {
	public uint goodsid;
	public Goods goodsItem ;
	private UISlicedSprite sprIcon;
	private UILabel labNum;
	private GameObject objStrenghUp ;
	private UISlicedSprite sprit_Level;
	private UISprite spir_Jing;
	private UISlider slideItem;
	private UILabel labStrenth;
	/// <summary>
	/// True only while a cooldown is running; UpCD skips the cooldown bar unless this is set and
	/// goodsid is nonzero.
	/// </summary>
	public bool bCD;
	/// <summary>
	/// Seconds of cooldown still remaining, counted down by UpCD.
	/// </summary>
	private float useTime;
	/// <summary>
	/// Full cooldown length; the slider shows useTime / CDTime.
	/// </summary>
	private float CDTime;
	/// <summary>
	/// Makes the child lookups in InitCompnet happen only once, while the reset part runs on every
	/// call.
	/// </summary>
	private bool bInit;
	
	
	
	/// <summary>
	/// A second countdown shown as text in labNum, ticked from UpCD; GridTime is its total and
	/// GridUseTime the remainder.
	/// </summary>
	private bool bGridTime;
	private float GridTime;
	private float GridUseTime;
	
	//宠物
	private UILabel LabPetQuality;
	private UISlicedSprite SprPetChoose;
	private GameObject ObjStar;
	/// <summary>
	/// Filled from children named star0 to star4 under PetStar.
	/// </summary>
	private UISlicedSprite[] PetStar = new UISlicedSprite[5];
	private GameObject ObjLock;
	private UISlicedSprite ObjLogo;
	public uint PetId;
	public PetData PetItem;

	public void InitCompnet(){

		if ( !bInit) {
			bInit = true;
			sprIcon = transform.FindChild ("Icon").GetComponent<UISlicedSprite>();
			labNum = transform.FindChild ("num").GetComponent<UILabel>();
			sprit_Level = transform.FindChild ("CDBar/level").GetComponent<UISlicedSprite>();
			spir_Jing = transform.FindChild("level2").GetComponent<UISprite>();
			slideItem = transform.FindChild ("CDBar").GetComponent<UISlider>();
			labStrenth = transform.FindChild ("Label_Strength").GetComponent<UILabel> ();
			//宠物
			LabPetQuality = transform.FindChild ("PetLableQuality").GetComponent<UILabel> ();
			SprPetChoose = transform.FindChild ("PetChooseHook").GetComponent<UISlicedSprite>();
			ObjStar = transform.FindChild ("PetStar").gameObject;
			ObjLock = transform.FindChild ("PetLock").gameObject;
			ObjLogo = transform.FindChild ("PetLogoIcon").GetComponent<UISlicedSprite>();
			for (int i = 0; i < 5; i++ ) {
				PetStar[i] = ObjStar.transform.FindChild("star" + i).GetComponent<UISlicedSprite>();
			}
		}
		// Reset runs every time, so InitCompnet also serves to empty a reused cell.
		PetId = 0;
		goodsid = 0;
		labStrenth.text = string.Empty;
		LabPetQuality.text = string.Empty;
		SprPetChoose.gameObject.SetActive(false);
		ObjStar.SetActive(false);
		ObjLock.SetActive(false);
		ObjLogo.gameObject.SetActive(false);
		sprIcon.gameObject.SetActive(false);
		spir_Jing.gameObject.SetActive (false);
		sprit_Level.gameObject.SetActive(false);
		labNum.gameObject.SetActive(false);
		
		goodsItem = null;
		PetItem = null;
		slideItem.sliderValue = 0;
		bCD = false;
		bGridTime = false;
		
		SetPetIconColor(true);
	}
	
	public void SetIcon(string iconname){
		sprIcon.gameObject.SetActive(true);
		
		sprIcon.spriteName = iconname;
	}
	
	/// <summary>
	/// Needs InitCompnet first. If the goods have no GoodsData, the cell is cleared instead of
	/// filled.
	/// </summary>
	public void SetData(Goods goods){
		goodsid = goods.ID;
		goodsItem = goods;
		SetShow(true);
		sprIcon.gameObject.SetActive(true);
		GoodsData goodsData = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
		
		if ( goodsData != null ){
			sprIcon.spriteName = goodsData.IconName;
			// An upgrade level of 3 shows "+3"; level 0 shows nothing.
			int strengthlvl = goods.GetAddValue( EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL );
			if ( strengthlvl != 0 ) {
				labStrenth.text = "+" + strengthlvl.ToString();
			
			}else{
				labStrenth.text = string.Empty;
			}
			
			// An amount of 1 shows no number; an amount of 5 shows "5".
			if ( goods.Amount > 1 ){
				labNum.gameObject.SetActive(true);
				labNum.text = goods.Amount.ToString();
				
			}else{
				labNum.text = string.Empty;
			}

			// Quality 1 gets no frame; every other quality gets the frame sprite GoodsManager
			// names for it.
			if ( goodsData.Quality != 1 ){
				sprit_Level.gameObject.SetActive(true);
				sprit_Level.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName( goodsData.Quality );
			}else{
				sprit_Level.gameObject.SetActive(false);
			}
			
			ShowJing();
			// Restarts the cooldown bar from the main player's stored cooldown for this item, so a
			// refreshed cell keeps its timer.
			SetCDTime();
		}else{
			ClearInfo();
		}
		
	}
	//--------------------------------------------
	//显示宠物
	public void SetPetData(PetData petdata){
		// A null pet leaves the cell as it was.
		if( petdata != null ){
			PetId = petdata.ID;
			PetItem = petdata;
			ChangeChooseIconName((int)(PET_WINDOW_TYPE.TYP_PET));

			sprIcon.gameObject.SetActive(true);
			
			sprIcon.spriteName =UnitySingleton<DataManager>.Instance.GetIconName(petdata.IconID);
			// The [ffffff]...[-] markup makes the text white; level 10 of 20 shows "10", and
			// reaching maxLevel shows MAX.
			if ( petdata.level < petdata.maxLevel )
			{
				labStrenth.text = "[ffffff]" + petdata.level.ToString() + "[-]";
			}else{
				labStrenth.text =  "[ffffff]MAX[-]";
			}
			sprit_Level.gameObject.SetActive(true);
			sprit_Level.spriteName = petdata.GetPetQualitylIconName();
			LabPetQuality.text = petdata.GetPetAddQuality();
			// Stars are coloured and shown only for a positive startRank.
			if ( petdata.startRank > 0 ){
				petdata.ShowPetStarRank(PetStar);
				petdata.ChangePetStarColor(PetStar);
				ObjStar.SetActive(true);
			}else{
				ObjStar.SetActive(false);
			}
		}
	}
	//--------------------------------------------
	
	public void InitCommpent() {
		InitCompnet();
	}

	public void SetCDTime(){
		int CDTime = 0;
		// This local shadows the CDTime field and is passed on as the remaining seconds.
		CDTime = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetGoodsCD(goodsItem);
		if ( CDTime > 0 ){
			SetCoolDownTime(CDTime);
		}else{
			slideItem.sliderValue = 0;
			bCD = false;
		}
	}
	
	
	public void SetNum(int num){
		if ( num  > 1 ){
			labNum.text = num.ToString();
		}else{
			labNum.text = string.Empty;
		}
		// A count of zero also stops the cooldown and removes the player's stored cooldown for the
		// item.
		if ( num == 0 ){
			
			labNum.text = string.Empty;
			slideItem.sliderValue = 0;
			bCD = false;
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeleteGoodsCD(goodsItem);
		}
	}
	
	//用来隐藏 显示
	private void SetShow(bool show){
		sprIcon.gameObject.SetActive(show) ;
		sprit_Level.gameObject.SetActive(show) ;
		spir_Jing.gameObject.SetActive(show) ;
	}
	
	/// <summary>
	/// Hides the main icons and stops both timers; goodsid 0 makes UpCD skip the cooldown.
	/// </summary>
	public void ClearInfo(){
		SetShow(false);
		
		goodsid = 0;
		labNum.text = string.Empty;
		slideItem.sliderValue = 0;
		bGridTime = false;
		bCD = false;
	}
	
	private void ShowJing(){
		GoodsData data = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsItem.OrgName);
		if (data != null ) {
			// Only these four use types show a gem badge; the sprite name is "Icon_00" plus 34 +
			// GoodLevel, so GoodLevel 1 gives Icon_0035.
			if (data.UseType == (byte)GoodsUseType.STRENGTHEN_STONE   ||
			    data.UseType == (byte)GoodsUseType.EQUIP_ATTR ||
				data.UseType == (byte)GoodsUseType.ATK_STONE ||
			    data.UseType == (byte)GoodsUseType.DEF_STONE
			    ) {
				//是否有宝石等级
				if ( data.GoodLevel > 0 ){
					//有宝石等级
					spir_Jing.spriteName = "Icon_00" + (34+data.GoodLevel).ToString();
					spir_Jing.MakePixelPerfect();
					spir_Jing.gameObject.SetActive(true);
				}else{
					spir_Jing.gameObject.SetActive (false);
				}
			} else {
				spir_Jing.gameObject.SetActive (false);
			}
		} else {
			spir_Jing.gameObject.SetActive (false);
		}
	}
	
	public void SetCoolDownTime(float CDT){
		// The total comes from the item's cooldown addon. With a total of 30 and CDT of 12, the
		// slider starts at 0.4; a CDT at or below 0.1 counts as no cooldown.
		CDTime = (float)goodsItem.GetAddValue(EGOODS_ADDON_PRO.EGAP_COOLDOWN);
		useTime = CDT;
		if (useTime > 0.1f) {
			bCD = true;
		}else{
			bCD = false;
		}
	}
	
	public void SetCoolTimeByID( ulong _usetime){
		if ( goodsItem == null) {
			return;
		}
		int leftTime = 0;
		// Server time and _usetime are divided by 1000 to get seconds. A 30 s cooldown, server
		// time 105000 and use time 100000 leave 30 - 5 = 25 s; a finished cooldown leaves the cell
		// untouched.
		leftTime = goodsItem.GetAddValue (EGOODS_ADDON_PRO.EGAP_COOLDOWN) - (int)(( UnitySingleton<GameApp>.Instance.ServerTime) / 1000 - _usetime / 1000);
		if ( leftTime > 0 ){
			SetCoolDownTime( leftTime );
		}
	}
	
	public void SetCoolTimeByType(ulong usetime, uint cdtype){
		if ( goodsItem == null) {
			return;
		}
		//cd 类型是否一样
		if ( goodsItem.GetAddValue2(EGOODS_ADDON_PRO.EGAP_COOLDOWN) == (int)cdtype ){
			int leftTime = 0;
			leftTime = goodsItem.GetAddValue (EGOODS_ADDON_PRO.EGAP_COOLDOWN) - (int)((UnitySingleton<GameApp>.Instance.ServerTime) / 1000 - usetime / 1000);
			if ( leftTime > 0 ){
				SetCoolDownTime( leftTime );
			}
		}
	}
	
	public void UpCD(){
		
		//更新 活动时间
		UpGridTime();
		

		
		// The grid timer is ticked first, whatever the cooldown state.
		if ( !bCD || goodsid == 0 ){
			return ;
		}
		
		slideItem.sliderValue = useTime / CDTime;
		useTime -= Time.deltaTime;
		
		// Deleting the player's stored cooldown stops SetCDTime from starting the bar again.
		if ( useTime <= 0.01f){
			slideItem.sliderValue = 0;
			bCD = false;
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DeleteGoodsCD(goodsItem);
		}
		
	}
	
	public void SetSell(bool bSell){
		if (bSell) {
			// Greys the icon; SetPetIconColor does the same with the opposite meaning of its flag.
			sprIcon.color = Color.grey;
		} else {
			sprIcon.color = Color.white;
		}
	}
	
	public void SetGridTime(int time){
		bGridTime = true;
		GridUseTime = GridTime = time;
		labNum.gameObject.SetActive(true);
	}
	
	public void SetGridTime(int time, int needtime){
		bGridTime = true;
		GridTime = GridUseTime = time;
		// A nonzero needtime replaces the total, while the remainder still starts at time.
		if (needtime != 0) {
			GridTime = needtime;
		}
		labNum.gameObject.SetActive(true);
	}
	
	
	private void UpGridTime(){
		if ( bGridTime ){
			// Decreases by Time.fixedDeltaTime on each call, and formats the remainder as whole
			// seconds.
			GridUseTime -= Time.fixedDeltaTime;
			labNum.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)GridUseTime,2);
			
			// When it runs out, the icon and label are hidden along with the timer.
			if ( GridUseTime <= 0.01f){
				slideItem.sliderValue = 0;
				bGridTime = false;
				sprIcon.gameObject.SetActive(false);
				labNum.gameObject.SetActive(false);
			}
		}
	}
	//-----------------------------------------
	//显示选择
	public void SetChooseIcon(bool bshow){
		SprPetChoose.gameObject.SetActive(bshow);
	}
	//宠物ICON 慢色
	public void SetPetIconColor(bool bshow){
		if ( bshow ){
			sprIcon.color = Color.white;
		}else{
			sprIcon.color = Color.grey;
		}
	}
	//显示锁
	public void SetLockIcon(bool bshow){
		ObjLock.SetActive(bshow);
	}
	//隐藏显示LOGO图标
	public void SetLogoIcon(bool bshow, bool bheadpet){
		// bheadpet picks between the two logo sprites.
		ObjLogo.gameObject.SetActive(bshow);
		if (bheadpet){
			//头像
			ObjLogo.spriteName = "Icon_0139";
		}else{
			//副将
			ObjLogo.spriteName = "Icon_0184";
		}
	}
	//改变选择框
	public void ChangeChooseIconName( int type ){
		// Any other type leaves the frame sprite unchanged.
		if ( type == (int)(PET_WINDOW_TYPE.TYP_PET) ) {
			//头像
			SprPetChoose.spriteName = "Frame_21_01";
		} else if (type == (int)(PET_WINDOW_TYPE.TYP_HERO)){
			SprPetChoose.spriteName = "Icon_0195";
		}
	}
	//----------------------------
	
	
}
