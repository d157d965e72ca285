/*
 * Multiplayer population bar built from separate sprites for the dead, each player's own infected,
 * the infected both diseases share, and the healthy. Refresh uses the hovered country, or else the
 * selected one, and reads both players' local diseases there. With no country, it uses world
 * totals for the local player's disease and the first other disease. Each segment gets a pixel
 * width from its share of size, small segments are raised to minWidth, and the widths are added up
 * so that each sprite's width is a running total.
 */
using System.Collections.Generic;

using UnityEngine;

public class HudMPBarObject : HudBarObject 
{
	public UISprite infectedP1;
	public UISprite infectedP2;
	public UISprite shared;
	public UISprite unknown;
	/// <summary>
	/// Hides the base class's healthy GameObject field with a sprite of the same name.
	/// </summary>
	public UISprite healthy;

	public UISprite deadShared;
	public UISprite deadDividerSingle;
	public UISprite deadDividerBoth;

	/// <summary>
	/// size is the full bar width in pixels; minWidth is the narrowest width a non-empty segment is
	/// drawn at.
	/// </summary>
	public int size = 565;
	private int minWidth = 4;

    public override void Refresh()
    {
		// The base class's Population is not read here; the figures come from the game and the
		// world instead.
		CountryView cv = CInterfaceManager.instance.HoverCountry;
        
        if(cv == null)
        {
            cv = CInterfaceManager.instance.SelectedCountryView;
        }

        if (cv != null)
        {
			Country country = cv.GetCountry();

			LocalDisease p1Disease = null;
            LocalDisease p2Disease = null;
            
            // Only versus and co-op games set the two local diseases, and the code below needs
            // both of them.
            if(CGameManager.gameType == IGame.GameType.VersusMP)
            {
                MultiplayerGame mpg = (MultiplayerGame)CGameManager.game;
                p1Disease = country.GetLocalDisease(mpg.GetMyDisease());
                p2Disease = country.GetLocalDisease(mpg.GetTheirDisease());
            }
            else if(CGameManager.gameType == IGame.GameType.CoopMP)
            {
                CooperativeGame cGame = (CooperativeGame)CGameManager.game;
                p1Disease = country.GetLocalDisease(cGame.GetMyDisease());
                p2Disease = country.GetLocalDisease(cGame.GetTheirDisease());
            }

            double total = p1Disease.controlledInfected + p2Disease.controlledInfected + p1Disease.killedPopulation + p2Disease.killedPopulation + country.healthyPopulation;
            double totalHealthy = country.totalHealthy;

            ulong dead = (ulong)p1Disease.killedPopulation + (ulong)p2Disease.killedPopulation;

            // When the country's dots are hidden, only the dead segment and the unknown sprite are
            // shown; a dead share of 0.1 gives (int)(565 * 0.1) = 56 pixels.
            if (!CGameManager.game.CanSeeDots(country))
            {
                this.shared.enabled = false;
                this.healthy.enabled = false;
                this.infectedP1.enabled = false;
                this.infectedP2.enabled = false;

                this.deadDividerSingle.enabled = false;
                this.deadDividerBoth.enabled = false;
				
                this.unknown.enabled = true;
				
				float deadPercent = (float)(dead / total);
				int w = (int)(size * deadPercent);
				
				deadShared.enabled = w > 0;
				deadShared.width = w;
                return;
            }

            ulong pc1 = (ulong)p1Disease.controlledInfected;
            ulong pc2 = (ulong)p2Disease.controlledInfected;
                        
            ulong pu1 = (ulong)p1Disease.uncontrolledInfected;
            ulong pu2 = (ulong)p2Disease.uncontrolledInfected;

            ulong totalUncontrolled = pu1 + pu2;
            // Each player's own count drops the other disease's uncontrolled count, and both
            // uncontrolled counts together form the shared segment.
            pc1 -= pu2;
            pc2 -= pu1;

            float deadPercentX = (float)(dead / total); //Can't see total now. Guess sum of all.

            int minWidthTotal = 0;
            int sizeSum = 0;

            Dictionary<UISprite, int> spriteValues = new Dictionary<UISprite, int>();
            // Widths are rounded up. A segment of 1 to 3 pixels is raised to minWidth; its raw
            // width is added to sizeSum and the 4 pixels to minWidthTotal, so the other segments
            // can shrink to make room.
            int currentWidth = Mathf.CeilToInt((size * deadPercentX));
            if (currentWidth > 0 && currentWidth < minWidth)
            {
                sizeSum += currentWidth;
                currentWidth = minWidth;
                minWidthTotal += minWidth;
            }
            spriteValues.Add(deadShared, (currentWidth));

            currentWidth = Mathf.CeilToInt(size * (float)(pc1 / total));
            if (currentWidth > 0 && currentWidth < minWidth)
            {
                sizeSum += currentWidth;
                currentWidth = minWidth;
                minWidthTotal += minWidth;
            }
            spriteValues.Add(infectedP1, currentWidth);
            
            currentWidth = Mathf.CeilToInt(size * (float)(totalUncontrolled / total));
            if (currentWidth > 0 && currentWidth < minWidth)
            {
                sizeSum += currentWidth;
                currentWidth = minWidth;
                minWidthTotal += minWidth;
            }
            spriteValues.Add(shared, (currentWidth));

            currentWidth = Mathf.CeilToInt(size * (float)(pc2 / total));
            if (currentWidth > 0 && currentWidth < minWidth)
            {
                sizeSum += currentWidth;
                currentWidth = minWidth;
                minWidthTotal += minWidth;
            }
            spriteValues.Add(infectedP2, currentWidth);
            
            // The healthy width never enters the dictionary: it only feeds sizeSum and
            // minWidthTotal, and the healthy sprite keeps whatever width it already has.
            currentWidth = Mathf.CeilToInt(size * (float)(totalHealthy / total));
            if (currentWidth > 0 && currentWidth < minWidth)
            {
                sizeSum += currentWidth;
                currentWidth = minWidth;
                minWidthTotal += minWidth;
            }



            // With one 2-pixel segment raised to 4, allowedSize is 561 and remainingSize is 563,
            // so a 100-pixel segment becomes 100 / 563 * 561, about 99.6 pixels.
            int allowedSize = size - minWidthTotal;
            int remainingSize = size - sizeSum;
            float totalSize = 0.0f;

            

            // Entries were added in bar order: dead, player one, shared, player two. Because
            // totalSize keeps growing, each sprite's width covers its own segment plus every
            // segment visited before it. Empty segments are hidden and keep their old width.
            foreach (var vals in spriteValues)
            {
                UISprite sprite = vals.Key;
                int val = vals.Value;
                if (val <= 0)
                {
                    sprite.enabled = false;
                    continue;
                }
                else
                {
                    sprite.enabled = true;
                }
                
				// Segments of minWidth or less, including the raised ones, keep their width; only
				// larger segments are rescaled.
				if(val > minWidth)
				{
                	totalSize += (val / (float)remainingSize) * allowedSize;
				}
				else
				{
					totalSize += val;
				}

                // The clamp keeps rounding from pushing a width past size.
                sprite.width = Mathf.Min(Mathf.FloorToInt(totalSize), size);
            }

            healthy.enabled = true;
            unknown.enabled = false;

        }
        else
        {
            World w = World.instance;
            Disease d = CGameManager.localPlayerInfo.disease;
            Disease oD = null;
            // oD is the first disease in the world list that is not the local player's.
            foreach (var disease in World.instance.diseases)
            {
                if (d == disease)
                {
                    continue;
                }
                else
                {
                    oD = disease;
                    break;
                }
            }
            double total = w.totalPopulation;

            // These locals share names with sprite fields, hence this.infectedP1, this.infectedP2
            // and this.healthy below.
            ulong healthy = (ulong)w.GetTotalHealthy();

            ulong dead = (ulong)d.GetCurrentTotalKilled();
            ulong oDead = (ulong)oD.GetCurrentTotalKilled();

            ulong dead2 = (ulong)dead + (ulong)oDead;

            ulong infectedP1 = (ulong)d.GetCurrentTotalControlledInfected();
            ulong infectedP2 = (ulong)oD.GetCurrentTotalControlledInfected();


            ulong infectedShared = (ulong)d.GetCurrentTotalUncontrolledInfected();
            ulong infectedShared2 = (ulong)oD.GetCurrentTotalUncontrolledInfected();
            ulong infectedShared3 = (ulong)infectedShared + (ulong)infectedShared2;

            infectedP1 -= infectedShared2;
            infectedP2 -= infectedShared;



            float deadPercentX = (float)(dead2 / total);

            Dictionary<UISprite, int> spriteValues = new Dictionary<UISprite, int>();
            int minWidthTotal = 0;
            int sizeSum = 0;
            int splitSize;

            splitSize = Mathf.CeilToInt((size * deadPercentX));
            if (splitSize > 0 && splitSize < minWidth)
            {
                sizeSum += splitSize;
                splitSize = minWidth;
                minWidthTotal += minWidth;
            }
            spriteValues.Add(deadShared, (splitSize));

            splitSize = Mathf.CeilToInt(size * (float)(infectedP1 / total));
            if (splitSize > 0 && splitSize < minWidth)
            {
                sizeSum += splitSize;
                splitSize = minWidth;
                minWidthTotal += minWidth;
            }
            spriteValues.Add(this.infectedP1, splitSize);

            splitSize = Mathf.CeilToInt(size * (float)(infectedShared3 / total));
            if (splitSize > 0 && splitSize < minWidth)
            {
                sizeSum += splitSize;
                splitSize = minWidth;
                minWidthTotal += minWidth;
            }
            spriteValues.Add(shared, (splitSize));

            splitSize = Mathf.CeilToInt(size * (float)(infectedP2 / total));
            if (splitSize > 0 && splitSize < minWidth)
            {
                sizeSum += splitSize;
                splitSize = minWidth;
                minWidthTotal += minWidth;
            }
            spriteValues.Add(this.infectedP2, splitSize);

            // A small healthy width is not raised here, but it still counts toward sizeSum and
            // minWidthTotal.
            splitSize = Mathf.CeilToInt(size * (float)(healthy / total));
            if (splitSize > 0 && splitSize < minWidth)
            {
                sizeSum += splitSize;
                minWidthTotal += minWidth;
            }



            int allowedSize = size - minWidthTotal;
            int remainingSize = size - sizeSum;
            float totalSize = 0.0f;

            foreach (var vals in spriteValues)
            {
                UISprite sprite = vals.Key;
                int val = vals.Value;
                // In this branch every sprite's width is set, even when its segment is empty.
                sprite.enabled = val > 0;
                if (val > minWidth)
                {
                    totalSize += (val / (float)remainingSize) * allowedSize;
                }
                else
                {
                    totalSize += val;
                }
                
                sprite.width = Mathf.FloorToInt(totalSize);
            }
            
            this.healthy.enabled = true;
            unknown.enabled = false;
        }
    }

}
