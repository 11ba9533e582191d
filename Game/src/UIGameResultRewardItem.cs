/// <summary>
/// 副本结算界面  掉落物品
/// </summary>
public class UIGameResultRewardItem : UIListItemComponent
{
	public UnityEngine.GameObject content;				// 当没有物品的时候content为没有
	public UITexture rewardTexture;						// 奖励物品的图片
	public UnityEngine.Transform equipParent;			// 装备父物体 暂时未用
	public UILabel numberLabel;							// 碎片数量
	
	public override void Redraw()
	{
		base.Redraw();
		//持有对象是个碎片
		content.SetActive(!(data == null));
		// Only chip rewards set the texture and count; any other non-null data shows the content
		// with whatever it displayed before.
		if (data is Chip)
		{
			Chip item = data as Chip;
			rewardTexture.material = MainManage.GetAssetManager().GetChipByID(item.ChipID);
			numberLabel.text = item.Count.ToString();
		}
	}
}
