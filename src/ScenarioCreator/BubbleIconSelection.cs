/// <summary>The icon choice of one kind of bonus bubble (CScenarioScreen's bubble icons).</summary>
public class BubbleIconSelection : IconSelection
{
	public BonusIcon.EBonusIconType identifier;
}
