using System;

/// <summary>
/// 鱼池中饥饿的小鱼
/// </summary>
[Serializable]
public class PoundFish {
	
	/// 饥饿的鱼种类
	public string fishType;
	/// 鱼当前的饥饿度
	public int curHunger;
	/// 饥饿的鱼被动技能, can be NULL
	public string passivityName;
	/// 饥饿的鱼的被动技能的属性, can be NULL
	public float property;
	/// 饥饿的鱼的被动技能描述, can be NULL
	public string passivityDesc;
	/// 鱼池的饥饿值上限
	public int fullHunger;
	
	/// 鱼池配置信息
	/// 对应小鱼所需的鱼饼类型
	public int needFishFood;
	public string foodType;
	/// 对应小鱼的放生苗子ID
	public string fryId;
	/// 杀死小鱼可以获得的金币
	public int saleValue;
	
	public void updateWithInfo(PoundFish info) {
		// Only an entry with the same fryId is merged; fishType, fryId and saleValue are never
		// overwritten.
		if(this.fryId != info.fryId) { return; }
		this.curHunger = info.curHunger;
		this.passivityName = info.passivityName;
		this.property = info.property;
		this.passivityDesc = info.passivityDesc;
		this.fullHunger = info.fullHunger;
		this.needFishFood = info.needFishFood;
		this.foodType = info.foodType;
	}
}
