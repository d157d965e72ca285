/*
 * Shows network latency in multiplayer games as a coloured indicator with a ping tooltip. OnEnable
 * starts the polling coroutine that matches the game type, versus or co-op. It starts none for
 * other game types or when no game exists. Each coroutine refreshes once a second and ends once
 * the game becomes null.
 */
using System.Collections;
using UnityEngine;

public class Pingometer : MonoBehaviour
{
    public UISprite indicator;

    public TooltipObject tooltipObject;

    void OnEnable()
    {
        if (CGameManager.game != null)
        {
            if (CGameManager.gameType == IGame.GameType.VersusMP)
            {
                this.StartCoroutine(this.CoVersesUpdate());
            }
            else if (CGameManager.gameType == IGame.GameType.CoopMP)
            {
                this.StartCoroutine(this.CoCoopUpdate());
            }
        }
    }

    void OnDisable()
    {
        StopCoroutine("CoVersesUpdate");
        StopCoroutine("CoCoopUpdate");
    }

    IEnumerator CoVersesUpdate() {
        while (true)
        {
            if(CGameManager.game == null)
            {
                yield break;
            }

            MultiplayerGame game = (MultiplayerGame)CGameManager.game;
            double p = game.averagePing;
            double p2 = game.ping;

            // Colour follows the average ping: 300 ms or more is red, 200 up to 300 is yellow, and
            // below 200 is green, so 250 gives yellow.
            if (p >= 300)
            {
                indicator.color = Color.red;
            }
            else if (p >= 200)
            {
                indicator.color = Color.yellow;
            }
            else
            {
                indicator.color = Color.green;
            }

            // F0 rounds to whole milliseconds, so 199.6 shows as "200ms" while the indicator stays
            // green.
            tooltipObject.Variables["ping"] = p.ToString("F0")+"ms";
            tooltipObject.LocalisationTag = "MP_Network_Ping_Time";

            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator CoCoopUpdate()
    {
        while (true)
        {
            if (CGameManager.game == null)
            {
                yield break;
            }

            CooperativeGame game = (CooperativeGame)CGameManager.game;
            double p = game.averagePing;
            double p2 = game.ping;

            if (p >= 300)
            {
                indicator.color = Color.red;
            }
            else if (p >= 200)
            {
                indicator.color = Color.yellow;
            }
            else
            {
                indicator.color = Color.green;
            }

            // Same thresholds and tooltip format as the versus coroutine, read from the co-op
            // game.
            tooltipObject.Variables["ping"] = p.ToString("F0") + "ms";
            tooltipObject.LocalisationTag = "MP_Network_Ping_Time";

            yield return new WaitForSeconds(1);
        }
    }
}
