/*
 * Shows the title and description labels of entries matching a chosen tech type and hides every
 * other entry's labels.
 */
using Assets.Scripts.Content;
using System;

using Assets.Scripts.Events;







public class CDiseaseTechOverviewSubScreen : IGameSubScreen
{
	[Serializable]
	public class TechOverview
	{
		public Technology.ETechType techType;
		public UILabel titleLabel;
		public UILabel descriptionLabel;
	}

	public TechOverview[] techOverview;

	/// <summary>
	/// Every matching entry is shown, so duplicate entries of one type all appear; when none match,
	/// all labels end up hidden.
	/// </summary>
	public void SetTechType(Technology.ETechType techType)
	{
		for (int i = 0; i < techOverview.Length; i++)
		{
			if (techOverview[i].techType == techType)
			{
				NGUITools.SetActive(techOverview[i].titleLabel.gameObject, true);
				NGUITools.SetActive(techOverview[i].descriptionLabel.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(techOverview[i].titleLabel.gameObject, false);
				NGUITools.SetActive(techOverview[i].descriptionLabel.gameObject, false);
			}
		}
	}
}
