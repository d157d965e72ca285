/*
 * Keeps a static per-disease cache of population figures for the co-op interface, plus the shared
 * sums that the percentage getters divide by. Every public getter first calls the private static
 * Update. Update skips the work when the last refresh in the same context was under 0.02 seconds
 * ago. It rebuilds the dictionary when its keys no longer match World.instance.diseases, then asks
 * each PlayerData to refill itself from the selected country or from the world. The getters read
 * the static fields right after that refresh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Country and Auto take the same path in PlayerData.Update: selected-country figures when a
/// country view is selected, world figures otherwise. Only World always uses world figures. The
/// context is also part of the refresh throttle key.
/// </summary>
public enum PlayerDataContext
{
    Country, World, Auto
}

public class CoopPlayerData
{
    /// <summary>
    /// Keyed by Disease instance. It stays null until the first refresh that finds both a world and
    /// an interface manager, and it is set back to null when an entry is null or fails to update.
    /// </summary>
    static IDictionary<Disease, PlayerData> coopPlayerData;
    /// <summary>
    /// total, healthy and deadTotal are zeroed and recomputed on every refresh that passes the
    /// throttle, so between refreshes they keep the last computed values.
    /// </summary>
    static long total;
    static long healthy;
    static long deadTotal;
    /// <summary>
    /// Context and realtime stamp of the last refresh that got past the throttle.
    /// </summary>
    static PlayerDataContext lastContext;
    static float lastUpdated;

    /// <summary>
    /// dead, controlInfected, uncontrolInfected and totalInfected are per disease, while deadTotal
    /// and healthy hold the country or world totals that every entry shares.
    /// </summary>
    public class PlayerData
    {

        public Disease disease;

        public long dead;
        public long deadTotal;
        public long healthy;
        public long controlInfected;
        public long uncontrolInfected;
        public long totalInfected;
        public string name = "";

        public PlayerData(Disease disease)
        {
            this.disease = disease;
            name = disease.name;
            dead = 0;
            deadTotal = 0;
            healthy = 0;
            controlInfected = 0;
            uncontrolInfected = 0;
            totalInfected = 0;
        }

        /// <summary>
        /// Fills the figures from the selected country unless the context is World; Auto falls back
        /// to world totals only when no country is selected. A disease with no local entry in that
        /// country gets zero per-disease figures. Returns false when the disease is null, which makes
        /// the caller rebuild the cache.
        /// </summary>
        public bool Update(PlayerDataContext context)
        {
            var country = CInterfaceManager.instance.SelectedCountryView;
            if (disease == null)
            {
                return false;
            }

            // Re-reads the selected view rather than testing country. A Country context with no
            // selection also falls through to world figures, the same as Auto.
            if (CInterfaceManager.instance.SelectedCountryView != null && context != PlayerDataContext.World)
            {
                var c = country.GetCountry();
                // A missing local entry zeroes only the per-disease figures; the country totals
                // are still filled so the shared sums stay consistent.
                var localD = c.localDiseases.Find(x => x.disease == disease);
                if (localD == null)
                {
                    this.dead = 0;
                    this.deadTotal = c.totalDead;
                    this.healthy = c.totalHealthy;
                    this.controlInfected = 0;
                    this.uncontrolInfected = 0;
                    this.totalInfected = 0;
                    return true;
                }
                this.dead = localD.killedPopulation;
                this.deadTotal = c.totalDead;
                this.healthy = c.totalHealthy;
                this.controlInfected = localD.controlledInfected;
                this.uncontrolInfected = localD.uncontrolledInfected;
                this.totalInfected = localD.infectedPopulation;
            }
            else
            {
                this.dead = disease.GetCurrentTotalKilled();
                this.deadTotal = World.instance.GetTotalDead();
                this.healthy = World.instance.GetTotalHealthy();
                this.controlInfected = disease.GetCurrentTotalControlledInfected();
                this.uncontrolInfected = disease.GetCurrentTotalUncontrolledInfected();
                this.totalInfected = disease.GetCurrentTotalInfected();
            }
            return true;
        }

    }

    /// <summary>
    /// Returns the cached object itself, so its fields change on later refreshes; null when the
    /// disease has no entry.
    /// </summary>
    public static PlayerData GetPlayerData(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        if (coopPlayerData == null || !coopPlayerData.ContainsKey(disease))
        {
            return null;
        }
        return coopPlayerData[disease];
    }

    public static float GetTotal(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        return total;
    }

    public static float GetHealthy(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        return healthy;
    }

    public static float GetHealthyPercentage(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        // Percentages divide by the total from the last refresh and clamp to 0..100, e.g. healthy
        // 1000 of total 1650 gives about 60.6. A positive count over a zero total becomes infinity
        // and clamps to 100.
        return Mathf.Clamp((float)healthy / total * 100, 0, 100);
    }

    public static float GetDeadTotal(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        return deadTotal;
    }

    public static float GetDeadTotalPercentage(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        return Mathf.Clamp((float)deadTotal / total * 100, 0, 100);
    }

    public static string GetPlayerDiseaseName(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        if (coopPlayerData == null || !coopPlayerData.ContainsKey(disease))
        {
            return string.Empty;
        }
        return coopPlayerData[disease].name;
    }

    public static float GetPlayerTotalInfectedPercentage(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        if (coopPlayerData == null || !coopPlayerData.ContainsKey(disease))
        {
            return 0;
        }
        return Mathf.Clamp((float)coopPlayerData[disease].totalInfected / total * 100, 0, 100);
    }

    public static float GetPlayerCurePercentage(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        // Clamped to 0..1 before scaling, e.g. 0.456 gives 45.6; the refresh does not affect this
        // value.
        return Mathf.Clamp01((float)disease.cureCompletePercent) * 100;
    }

    /// <summary>
    /// Subtracts every other disease's uncontrolled infected from this disease's controlled
    /// infected, e.g. 500 controlled here and 120 uncontrolled for the other gives 380. The result
    /// can go negative, and an unknown disease gives 0 minus the sum for all diseases.
    /// </summary>
    public static long GetPlayerSingleInfected(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        long jointInfected = 0;
        long playerInfected = 0;
        if (coopPlayerData != null)
        {
            foreach (var p in coopPlayerData)
            {
                if (p.Key == disease)
                {
                    playerInfected = p.Value.controlInfected;
                }
                else
                {
                    jointInfected += p.Value.uncontrolInfected;
                }
            }
        }
        return playerInfected - jointInfected;
    }

    public static float GetPlayerSingleInfectedPercentage(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        // A negative single count clamps to 0 percent.
        return Mathf.Clamp((float)CoopPlayerData.GetPlayerSingleInfected(disease, context) / total * 100, 0, 100);
    }

    public static float GetPlayerDead(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        return coopPlayerData != null && coopPlayerData.ContainsKey(disease) ? coopPlayerData[disease].dead : 0;
    }

    public static float GetPlayerDeadPercentage(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        return Mathf.Clamp((float)CoopPlayerData.GetPlayerDead(disease, context) / total * 100, 0, 100);
    }

    public static long GetPlayerTotalInfected(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        if (coopPlayerData == null || !coopPlayerData.ContainsKey(disease))
        {
            return 0;
        }
        return coopPlayerData[disease].totalInfected;
    }

    public static long GetJointInfected(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        long jointInfected = 0;
        if (coopPlayerData != null)
        {
            foreach (var p in coopPlayerData)
            {
                jointInfected += p.Value.uncontrolInfected;
            }
        }
        return jointInfected;
    }

    public static float GetJointInfectedPercentage(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);
        return Mathf.Clamp((float)CoopPlayerData.GetJointInfected(context) / total * 100, 0, 100);
    }

    /// <summary>
    /// Creates one zeroed PlayerData per disease in world order; a disease listed twice ends up
    /// with a single entry.
    /// </summary>
    static void Initialse()
    {
        coopPlayerData = new Dictionary<Disease, PlayerData>();
        foreach (var d in World.instance.diseases)
        {
            coopPlayerData[d] = new PlayerData(d);
        }
    }

    /// <summary>
    /// Checks only that each world disease is a key. Together with the count comparison in Update,
    /// this means the key set matches the disease list whenever that list has no repeats.
    /// </summary>
    static bool HasAllDiseases()
    {
        foreach (var d in World.instance.diseases)
        {
            if (!coopPlayerData.ContainsKey(d))
            {
                return false;
            }
        }
        return true;
    }

    static void Update(PlayerDataContext context)
    {
        float time = Time.realtimeSinceStartup;
        // Exits before any timestamp is stored, so while either singleton is null the statics keep
        // their previous values.
        if (World.instance == null || CInterfaceManager.instance == null)
        {
            return;
        }
        // Example: an Auto refresh at 1.000 s makes an Auto call at 1.015 s reuse the cached
        // values, while a World call at 1.015 s refreshes.
        if (time - lastUpdated < 0.02f && context == lastContext)
        {
            return;
        }

        lastContext = context;
        lastUpdated = time;

        total = 0;
        healthy = 0;
        deadTotal = 0;

        // Rebuilds the dictionary whenever the disease list changes, e.g. a new world whose
        // diseases differ in size or identity.
        if (coopPlayerData == null || coopPlayerData.Count != World.instance.diseases.Count || !HasAllDiseases())
        {
            Initialse();
        }

        int index = 0;
        foreach (var kvp in coopPlayerData)
        {
            var data = kvp.Value;
            if (data == null)
            {
                coopPlayerData = null;
                Update(context);
                return;
            }
            if (!data.Update(context))
            {
                coopPlayerData = null;
                Update(context);
                return;
            }
            // Both branches of PlayerData.Update write the same country or world healthy and dead
            // totals into every entry, so the first entry's values serve for all.
            if (index == 0)
            {
                healthy = kvp.Value.healthy;
                deadTotal = kvp.Value.deadTotal;
            }
            // Example: two diseases with dead 100 and 50, controlled infected 300 and 200, and
            // healthy 1000 give total 400 + 250 + 1000 = 1650.
            total += kvp.Value.dead + kvp.Value.controlInfected;
            index++;
        }
        total += healthy;
    }
}
