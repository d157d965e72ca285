/*
 * Fills one ranking row with the entry's rank and rating as text, and its name limited to 26
 * characters with a "..." suffix through CUtils.CharacterLimit.
 */
using UnityEngine;

public class MultiplayerRankingsEntryItem : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel ratingLabel;

    public void Populate(MultiplayerRankingsEntry entry)
    {
        rankLabel.text = entry.rank.ToString();
        nameLabel.text = CUtils.CharacterLimit(entry.name, 26, "...");
        ratingLabel.text = entry.rating.ToString();
    }
}
