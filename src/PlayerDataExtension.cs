/*
 * Caches per-disease and overall population figures for the multiplayer interface and recomputes
 * them at most once per 0.02 seconds for a given context. Every public getter first calls the
 * private Update. Update rebuilds the dictionary when its size differs from the world's disease
 * list, has each PlayerData entry refresh from the selected country or the whole world, and sums
 * the shared totals. The getters read only the static fields that Update fills and give shares of
 * total as percentages clamped to 0–100. Clear empties the cache and forces the next read to
 * recompute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Auto and Selected behave alike: both read the selected country when there is one and fall back
/// to world figures otherwise; World always reads world figures.
/// </summary>
public enum PlayerDataContext
{
    Auto,
    World,
    Selected
}

public class MPPlayerData
{
    public class PlayerData
    {
        public Disease disease;
        public string name = string.Empty;
        public long dead;
        public long deadTotal;
        public long healthy;
        public long controlInfected;
        public long uncontrolInfected;
        public long totalInfected;

        public PlayerData(Disease disease)
        {
            this.disease = disease;
            this.name = disease.name;
            this.dead = 0;
            this.deadTotal = 0;
            this.healthy = 0;
            this.controlInfected = 0;
            this.uncontrolInfected = 0;
            this.totalInfected = 0;
        }

        /// <summary>
        /// Returns false when the disease is null or the selected country has no local entry for
        /// it, and that makes the static Update discard the whole cache.
        /// </summary>
        public bool Update(PlayerDataContext context)
        {
            CountryView simSelectedCountryView = CInterfaceManager.instance.SelectedCountryView;
            if (disease == null) return false;

            if (CInterfaceManager.instance.SelectedCountryView != null && context != PlayerDataContext.World)
            {
                Country country = simSelectedCountryView.GetCountry();
                LocalDisease localDisease = country.localDiseases.Find(x => x.disease == this.disease);
                if (localDisease == null) return false;

                this.dead = localDisease.killedPopulation;
                // deadTotal and healthy are country-wide rather than per disease, so every entry
                // gets the same values, and the static Update reads them from the first entry
                // only.
                this.deadTotal = country.totalDead;
                this.healthy = country.totalHealthy;
                this.controlInfected = localDisease.controlledInfected;
                this.uncontrolInfected = localDisease.uncontrolledInfected;
                this.totalInfected = localDisease.infectedPopulation;
            }
            else
            {
                this.dead = this.disease.GetCurrentTotalKilled();
                this.deadTotal = World.instance.GetTotalDead();
                this.healthy = World.instance.GetTotalHealthy();
                this.controlInfected = this.disease.GetCurrentTotalControlledInfected();
                this.uncontrolInfected = this.disease.GetCurrentTotalUncontrolledInfected();
                this.totalInfected = this.disease.GetCurrentTotalInfected();
            }

            return true;
        }
    }

    private static IDictionary<Disease, PlayerData> mpPlayerData;
    private static long total;
    private static long healthy;
    private static long deadTotal;
    private static PlayerDataContext lastContext;

    /// <summary>
    /// Real-time stamp of the last recompute; together with lastContext it decides whether Update
    /// may skip its work.
    /// </summary>
    private static float lastUpdated;

    public static void Clear()
    {
        // Empties the cache but keeps the instance; Update refills it at the next read, once the
        // counts no longer match the world.
        if (mpPlayerData != null) mpPlayerData.Clear();
        // float.MinValue makes realTime - lastUpdated huge, so the next Update passes the
        // 0.02-second check whatever the context.
        lastUpdated = float.MinValue;
    }

    public static PlayerData GetPlayerData(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        if (mpPlayerData == null || !mpPlayerData.ContainsKey(disease)) return null;

        return mpPlayerData[disease];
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

        // Example: healthy 100 out of a total of 165 gives about 60.6.
        return Mathf.Clamp(healthy / (float)total * 100, 0, 100);
    }

    public static float GetDeadTotal(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        return deadTotal;
    }

    public static float GetDeadTotalPercentage(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        return Mathf.Clamp(deadTotal / (float)total * 100, 0, 100);
    }

    public static string GetPlayerDiseaseName(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        if (mpPlayerData == null || !mpPlayerData.ContainsKey(disease)) return string.Empty;

        return mpPlayerData[disease].name;
    }

    public static float GetPlayerTotalInfectedPercentage(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        if (mpPlayerData == null || !mpPlayerData.ContainsKey(disease)) return 0;

        return Mathf.Clamp(mpPlayerData[disease].totalInfected / (float)total * 100, 0, 100);
    }

    public static float GetPlayerCurePercentage(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        // cureCompletePercent is treated as a fraction: 0.45 returns 45. This result does not
        // depend on the cached data.
        return Mathf.Clamp01((float)disease.cureCompletePercent) * 100;
    }

    /// <summary>
    /// Controlled infected of this disease minus the uncontrolled infected of every other disease.
    /// Example: controlled 50, and the others have 8 and 12 uncontrolled, which gives 30. The
    /// result can be negative, and a disease missing from the cache starts from 0.
    /// </summary>
    public static long GetPlayerSingleInfected(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        long jointInfected = 0;
        long singleInfected = 0;

        if (mpPlayerData != null)
        {
            foreach (KeyValuePair<Disease, PlayerData> entry in mpPlayerData)
            {
                if (entry.Key == disease) singleInfected = entry.Value.controlInfected;
                else jointInfected += entry.Value.uncontrolInfected;
            }
        }

        return singleInfected - jointInfected;
    }

    public static float GetPlayerSingleInfectedPercentage(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        // A negative single-infected count clamps to 0 here.
        return Mathf.Clamp(GetPlayerSingleInfected(disease, context) / (float)total * 100, 0, 100);
    }

    public static float GetPlayerDead(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        return (mpPlayerData != null && mpPlayerData.ContainsKey(disease)) ? mpPlayerData[disease].dead : 0;
    }

    public static float GetPlayerDeadPercentage(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        // GetPlayerDead already returns float, so this division keeps its fraction without a cast.
        return Mathf.Clamp(GetPlayerDead(disease, context) / total * 100, 0, 100);
    }

    public static long GetPlayerTotalInfected(Disease disease, PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        if (mpPlayerData == null || !mpPlayerData.ContainsKey(disease)) return 0;

        return mpPlayerData[disease].totalInfected;
    }

    public static long GetJointInfected(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        long jointInfected = 0;

        if (mpPlayerData != null)
        {
            foreach (KeyValuePair<Disease, PlayerData> entry in mpPlayerData)
            {
                jointInfected += entry.Value.uncontrolInfected;
            }
        }

        return jointInfected;
    }

    public static float GetJointInfectedPercentage(PlayerDataContext context = PlayerDataContext.Auto)
    {
        Update(context);

        return Mathf.Clamp(GetJointInfected(context) / (float)total * 100, 0, 100);
    }

    private static void Initialse()
    {
        mpPlayerData = new Dictionary<Disease, PlayerData>();
        
        foreach (Disease disease in World.instance.diseases) mpPlayerData[disease] = new PlayerData(disease);
    }

    private static void Update(PlayerDataContext context)
    {
        float realTime = Time.realtimeSinceStartup;

        // && binds tighter than ||, so the method skips when either singleton is missing, or when
        // under 0.02 s has passed and the context is unchanged. A change of context always
        // recomputes.
        if (World.instance == null ||
            CInterfaceManager.instance == null ||
            realTime - lastUpdated < 0.02f && context == lastContext) return;

        lastContext = context;
        lastUpdated = realTime;

        total = 0;
        healthy = 0;
        deadTotal = 0;

        // Initialse builds a new dictionary with one zeroed entry per world disease, and the loop
        // below then fills those entries.
        if (mpPlayerData == null || mpPlayerData.Count != World.instance.diseases.Count) Initialse();

        int i = 0;
        foreach (KeyValuePair<Disease, PlayerData> entry in mpPlayerData)
        {
            PlayerData playerData = entry.Value;

            if (playerData == null)
            {
                // lastUpdated and lastContext were just set, so this nested call falls inside the
                // throttle window and returns at once. Until a call at least 0.02 s later rebuilds
                // the cache, the getters see a null cache and give null, empty or 0 results.
                mpPlayerData = null;
                Update(context);
                return;
            }

            if (!playerData.Update(context))
            {
                mpPlayerData = null;
                Update(context);
                return;
            }

            if (i == 0)
            {
                healthy = entry.Value.healthy;
                deadTotal = entry.Value.deadTotal;
            }

            // total adds every disease's dead and controlled infected, then adds healthy once
            // after the loop. Example: dead 10 and 5, controlled 20 and 30, and healthy 100 give
            // 165.
            total += entry.Value.dead + entry.Value.controlInfected;

            i++;
        }

        total += healthy;
    }
}
