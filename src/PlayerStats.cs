/*
 * Holds one player's multiplayer and single-player statistics as public fields, and turns two
 * subsets of them into a compact tagged binary stream and back. Each value goes through an Encode
 * overload as one type-tag byte plus four little-endian bytes, in a scratch buffer that EnsureSize
 * grows. The matching Decode overload checks that tag before reading the value. The public subset
 * (ranked and co-op multiplayer counters) can also travel as text through the CUtils Base64
 * helpers. The stream holds no names or counts, so each serializer and its deserializer must list
 * the same fields in the same order. Reset restores starting values and then triggers a save
 * through the network manager.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.Networking;
using UnityEngine;

/// <summary>
/// The Serializable attribute lets serializers that honour it process the whole object. The
/// hand-written binary methods below cover only chosen subsets of the fields.
/// </summary>
[Serializable]
public class PlayerStats
{
    /// <summary>
    /// Tag byte written before every int value and checked by the int Decode. A mismatch shows the
    /// reader that the stream layout and the field list have come apart.
    /// </summary>
    const byte INT_VALUE = 0x01;
    /// <summary>
    /// Tag byte for float values. Ints and floats both take four bytes, so this tag is the only
    /// thing in the stream that tells them apart.
    /// </summary>
    const byte FLOAT_VALUE = 0x02;

    /// <summary>
    /// Only Reset assigns this in the shown code, and neither binary stream contains it.
    /// </summary>
    public int MP_StatsVersion;
    /// <summary>
    /// The multiplayer counters from here to MP_Coop_Wins_Disease_PARASITE make up the public
    /// stream, in declaration order. MP_UnrankedGamesWon is the exception: Reset clears it, but no
    /// serializer writes it.
    /// </summary>
    public int MP_GamesPlayed;
    public int MP_GamesCompleted;
    public int MP_GamesWon;
    public int MP_UnrankedGamesWon;
    public int MP_DiseaseUnlockCounter;
    public int MP_GamesDrawn;
    public int MP_Disease_BACTERIA;
    public int MP_Disease_VIRUS;
    public int MP_Disease_BIO_WEAPON;
    public int MP_Disease_FUNGUS;
    public int MP_Disease_PARASITE;
    public int MP_Wins_Disease_BACTERIA;
    public int MP_Wins_Disease_VIRUS;
    public int MP_Wins_Disease_BIO_WEAPON;
    public int MP_Wins_Disease_FUNGUS;
    public int MP_Wins_Disease_PARASITE;
    /// <summary>
    /// Reset puts this at 1000 and MP_HighestRating at 0. Both are ints in the public stream, at
    /// byte offsets 75 and 80.
    /// </summary>
    public int MP_Rating;
    public int MP_HighestRating;
    /// <summary>
    /// Reset sets these three to IPlayerInfo.NoCoopBestScore rather than 0. They sit at
    /// public-stream offsets 85, 90 and 95.
    /// </summary>
    public int MP_Coop_BestScore_v4_0;
    public int MP_Coop_BestScore_v4_1;
    public int MP_Coop_BestScore_v4_2;
    public int MP_Coop_GamesPlayed;
    public int MP_Coop_GamesWon;
    public int MP_Coop_DiseaseUnlockCounter;
    public int MP_Coop_Disease_BACTERIA;
    public int MP_Coop_Disease_VIRUS;
    public int MP_Coop_Disease_BIO_WEAPON;
    public int MP_Coop_Disease_FUNGUS;
    public int MP_Coop_Disease_PARASITE;
    public int MP_Coop_Wins_Disease_BACTERIA;
    public int MP_Coop_Wins_Disease_VIRUS;
    public int MP_Coop_Wins_Disease_BIO_WEAPON;
    public int MP_Coop_Wins_Disease_FUNGUS;
    public int MP_Coop_Wins_Disease_PARASITE;
    /// <summary>
    /// Lifetime totals are floats, so they use the FLOAT_VALUE overloads. Only the seven SP_ totals
    /// are in the private stream. The MP_VS_ and MP_Coop_ totals are cleared by the lifetime branch
    /// of Reset but never serialized here.
    /// </summary>
    public float SP_Lifetime_Infected;
    public float MP_VS_Lifetime_Infected;
    public float MP_Coop_Lifetime_Infected;
    public float SP_Lifetime_Killed;
    public float MP_VS_Lifetime_Killed;
    public float MP_Coop_Lifetime_Killed;
    public float SP_Lifetime_Cured;
    public float MP_VS_Lifetime_Cured;
    public float MP_Coop_Lifetime_Cured;
    public float SP_Lifetime_Zombies;
    public float SP_Lifetime_Apes;
    public float SP_Lifetime_DNA_Spent;
    public float MP_VS_Lifetime_DNA_Spent;
    public float MP_Coop_Lifetime_DNA_Spent;
    public float SP_Lifetime_Bubbles_Popped;
    public float MP_VS_Lifetime_Bubbles_Popped;
    public float MP_Coop_Lifetime_Bubbles_Popped;
    /// <summary>
    /// The win counts and the quickest win and loss values below are ints, although they sit among
    /// the float totals. Their private-stream tag is therefore INT_VALUE, and changing a declared
    /// type here changes the tag the decoder expects.
    /// </summary>
    public int SP_Lifetime_Games_Won;
    public int MP_VS_Lifetime_Games_Won;
    public int MP_Coop_Lifetime_Games_Won;
    public int SP_Quickest_Win;
    public int MP_VS_Quickest_Win;
    public int MP_Coop_Quickest_Win;
    public int SP_Quickest_Loss;
    public int MP_VS_Quickest_Loss;
    public int MP_Coop_Quickest_Loss;
    /// <summary>
    /// Single-player start counters, 58 of them, are serialized in this declaration order right
    /// after the ten lifetime values.
    /// </summary>
    public int SP_Start_Country_usa;
    public int SP_Start_Country_canada;
    public int SP_Start_Country_greenland;
    public int SP_Start_Country_mexico;
    public int SP_Start_Country_brazil;
    public int SP_Start_Country_argentina;
    public int SP_Start_Country_caribbean;
    public int SP_Start_Country_central_america_upper;
    public int SP_Start_Country_south_america_upper;
    public int SP_Start_Country_bolivia;
    public int SP_Start_Country_peru;
    public int SP_Start_Country_iceland;
    public int SP_Start_Country_spain;
    public int SP_Start_Country_united_kingdom;
    public int SP_Start_Country_france;
    public int SP_Start_Country_germany;
    public int SP_Start_Country_italy;
    public int SP_Start_Country_poland;
    public int SP_Start_Country_ukraine;
    public int SP_Start_Country_norway;
    public int SP_Start_Country_sweden;
    public int SP_Start_Country_finland;
    public int SP_Start_Country_russia;
    public int SP_Start_Country_turkey;
    public int SP_Start_Country_balcan_states;
    public int SP_Start_Country_baltic_states;
    public int SP_Start_Country_madagascar;
    public int SP_Start_Country_egypt;
    public int SP_Start_Country_east_africa;
    public int SP_Start_Country_western_africa;
    public int SP_Start_Country_central_africa;
    public int SP_Start_Country_morroco;
    public int SP_Start_Country_libya;
    public int SP_Start_Country_sudan;
    public int SP_Start_Country_south_africa;
    public int SP_Start_Country_indonesia;
    public int SP_Start_Country_new_zealand;
    public int SP_Start_Country_philipines;
    public int SP_Start_Country_south_east_asia;
    public int SP_Start_Country_australia;
    public int SP_Start_Country_china;
    public int SP_Start_Country_india;
    public int SP_Start_Country_japan;
    public int SP_Start_Country_koreas;
    public int SP_Start_Country_central_asia;
    public int SP_Start_Country_middle_east;
    public int SP_Start_Country_pakistan;
    public int SP_Start_Country_afghanistan;
    public int SP_Start_Country_iran;
    public int SP_Start_Country_papua;
    public int SP_Start_Country_central_european_states;
    public int SP_Start_Country_soudi_arabia;
    public int SP_Start_Country_kazakhstan;
    public int SP_Start_Country_iraq;
    public int SP_Start_Country_botswana;
    public int SP_Start_Country_zimbabwe;
    public int SP_Start_Country_angola;
    public int SP_Start_Country_algeria;
    /// <summary>
    /// The versus start counters mirror the single-player list, but only the lifetime branch of
    /// Reset touches them in this class.
    /// </summary>
    public int MP_VS_Start_Country_usa;
    public int MP_VS_Start_Country_canada;
    public int MP_VS_Start_Country_greenland;
    public int MP_VS_Start_Country_mexico;
    public int MP_VS_Start_Country_brazil;
    public int MP_VS_Start_Country_argentina;
    public int MP_VS_Start_Country_caribbean;
    public int MP_VS_Start_Country_central_america_upper;
    public int MP_VS_Start_Country_south_america_upper;
    public int MP_VS_Start_Country_bolivia;
    public int MP_VS_Start_Country_peru;
    public int MP_VS_Start_Country_iceland;
    public int MP_VS_Start_Country_spain;
    public int MP_VS_Start_Country_united_kingdom;
    public int MP_VS_Start_Country_france;
    public int MP_VS_Start_Country_germany;
    public int MP_VS_Start_Country_italy;
    public int MP_VS_Start_Country_poland;
    public int MP_VS_Start_Country_ukraine;
    public int MP_VS_Start_Country_norway;
    public int MP_VS_Start_Country_sweden;
    public int MP_VS_Start_Country_finland;
    public int MP_VS_Start_Country_russia;
    public int MP_VS_Start_Country_turkey;
    public int MP_VS_Start_Country_balcan_states;
    public int MP_VS_Start_Country_baltic_states;
    public int MP_VS_Start_Country_madagascar;
    public int MP_VS_Start_Country_egypt;
    public int MP_VS_Start_Country_east_africa;
    public int MP_VS_Start_Country_western_africa;
    public int MP_VS_Start_Country_central_africa;
    public int MP_VS_Start_Country_morroco;
    public int MP_VS_Start_Country_libya;
    public int MP_VS_Start_Country_sudan;
    public int MP_VS_Start_Country_south_africa;
    public int MP_VS_Start_Country_indonesia;
    public int MP_VS_Start_Country_new_zealand;
    public int MP_VS_Start_Country_philipines;
    public int MP_VS_Start_Country_south_east_asia;
    public int MP_VS_Start_Country_australia;
    public int MP_VS_Start_Country_china;
    public int MP_VS_Start_Country_india;
    public int MP_VS_Start_Country_japan;
    public int MP_VS_Start_Country_koreas;
    public int MP_VS_Start_Country_central_asia;
    public int MP_VS_Start_Country_middle_east;
    public int MP_VS_Start_Country_pakistan;
    public int MP_VS_Start_Country_afghanistan;
    public int MP_VS_Start_Country_iran;
    public int MP_VS_Start_Country_papua;
    public int MP_VS_Start_Country_central_european_states;
    public int MP_VS_Start_Country_soudi_arabia;
    public int MP_VS_Start_Country_kazakhstan;
    public int MP_VS_Start_Country_iraq;
    public int MP_VS_Start_Country_botswana;
    public int MP_VS_Start_Country_zimbabwe;
    public int MP_VS_Start_Country_angola;
    public int MP_VS_Start_Country_algeria;
    /// <summary>
    /// The co-op start counters are another 58 fields that are cleared by Reset and not serialized
    /// here.
    /// </summary>
    public int MP_Coop_Start_Country_usa;
    public int MP_Coop_Start_Country_canada;
    public int MP_Coop_Start_Country_greenland;
    public int MP_Coop_Start_Country_mexico;
    public int MP_Coop_Start_Country_brazil;
    public int MP_Coop_Start_Country_argentina;
    public int MP_Coop_Start_Country_caribbean;
    public int MP_Coop_Start_Country_central_america_upper;
    public int MP_Coop_Start_Country_south_america_upper;
    public int MP_Coop_Start_Country_bolivia;
    public int MP_Coop_Start_Country_peru;
    public int MP_Coop_Start_Country_iceland;
    public int MP_Coop_Start_Country_spain;
    public int MP_Coop_Start_Country_united_kingdom;
    public int MP_Coop_Start_Country_france;
    public int MP_Coop_Start_Country_germany;
    public int MP_Coop_Start_Country_italy;
    public int MP_Coop_Start_Country_poland;
    public int MP_Coop_Start_Country_ukraine;
    public int MP_Coop_Start_Country_norway;
    public int MP_Coop_Start_Country_sweden;
    public int MP_Coop_Start_Country_finland;
    public int MP_Coop_Start_Country_russia;
    public int MP_Coop_Start_Country_turkey;
    public int MP_Coop_Start_Country_balcan_states;
    public int MP_Coop_Start_Country_baltic_states;
    public int MP_Coop_Start_Country_madagascar;
    public int MP_Coop_Start_Country_egypt;
    public int MP_Coop_Start_Country_east_africa;
    public int MP_Coop_Start_Country_western_africa;
    public int MP_Coop_Start_Country_central_africa;
    public int MP_Coop_Start_Country_morroco;
    public int MP_Coop_Start_Country_libya;
    public int MP_Coop_Start_Country_sudan;
    public int MP_Coop_Start_Country_south_africa;
    public int MP_Coop_Start_Country_indonesia;
    public int MP_Coop_Start_Country_new_zealand;
    public int MP_Coop_Start_Country_philipines;
    public int MP_Coop_Start_Country_south_east_asia;
    public int MP_Coop_Start_Country_australia;
    public int MP_Coop_Start_Country_china;
    public int MP_Coop_Start_Country_india;
    public int MP_Coop_Start_Country_japan;
    public int MP_Coop_Start_Country_koreas;
    public int MP_Coop_Start_Country_central_asia;
    public int MP_Coop_Start_Country_middle_east;
    public int MP_Coop_Start_Country_pakistan;
    public int MP_Coop_Start_Country_afghanistan;
    public int MP_Coop_Start_Country_iran;
    public int MP_Coop_Start_Country_papua;
    public int MP_Coop_Start_Country_central_european_states;
    public int MP_Coop_Start_Country_soudi_arabia;
    public int MP_Coop_Start_Country_kazakhstan;
    public int MP_Coop_Start_Country_iraq;
    public int MP_Coop_Start_Country_botswana;
    public int MP_Coop_Start_Country_zimbabwe;
    public int MP_Coop_Start_Country_angola;
    public int MP_Coop_Start_Country_algeria;
    /// <summary>
    /// The 55 single-player gene counters follow the start countries in the private stream, in this
    /// order.
    /// </summary>
    public int SP_GENE_arid_bonus;
    public int SP_GENE_humid_bonus;
    public int SP_GENE_rural_bonus;
    public int SP_GENE_urban_bonus;
    public int SP_GENE_resiliance;
    public int SP_GENE_mutation_bonus;
    public int SP_GENE_mutation_limit;
    public int SP_GENE_genetic_mimic;
    public int SP_GENE_transmission_mutation;
    public int SP_GENE_ability_mutation;
    public int SP_GENE_bonus_dna;
    public int SP_GENE_orange_dna;
    public int SP_GENE_red_dna;
    public int SP_GENE_blue_dna;
    public int SP_GENE_auto_pop;
    public int SP_GENE_land_bonus;
    public int SP_GENE_air_bonus;
    public int SP_GENE_sea_bonus;
    public int SP_GENE_border_breaker;
    public int SP_GENE_home_advantage;
    public int SP_GENE_devolver;
    public int SP_GENE_static_devolve;
    public int SP_GENE_static_symptoms;
    public int SP_GENE_static_abilities;
    public int SP_GENE_static_transmission;
    public int SP_GENE_zday_dead_increase;
    public int SP_GENE_less_z_decay;
    public int SP_GENE_less_hot_decay;
    public int SP_GENE_z_conversion;
    public int SP_GENE_cheaper_aa;
    public int SP_GENE_latent_catalyst;
    public int SP_GENE_cortisol_sensitivity;
    public int SP_GENE_atp_overdose;
    public int SP_GENE_ion_deficit;
    public int SP_GENE_ion_surge;
    public int SP_GENE_adrenal_surge;
    public int SP_GENE_leadership;
    public int SP_GENE_viral_affinity;
    public int SP_GENE_together_strong;
    public int SP_GENE_call_of_the_wild;
    public int SP_GENE_satanic_meditation;
    public int SP_GENE_demonic_engineering;
    public int SP_GENE_undercover_vamp;
    public int SP_GENE_more_with_less;
    public int SP_GENE_dna_frenzy;
    public int SP_GENE_longer_life;
    public int SP_GENE_spoils_of_war;
    public int SP_GENE_rage_syndrome;
    public int SP_GENE_blood_lust;
    public int SP_GENE_feeding_frenzy;
    public int SP_GENE_migration;
    public int SP_GENE_gliding;
    public int SP_GENE_jet_stream;
    public int SP_GENE_desperation;
    public int SP_GENE_hard_landing;
    /// <summary>
    /// Versus gene counters, eleven of them, appear in neither stream. Reset with
    /// resetLifetimeStats clears them.
    /// </summary>
    public int MP_VS_GENE_hydrophobe;
    public int MP_VS_GENE_xerophobe;
    public int MP_VS_GENE_urbophobe;
    public int MP_VS_GENE_rurophobe;
    public int MP_VS_GENE_peniaphobe;
    public int MP_VS_GENE_plutophobe;
    public int MP_VS_GENE_frigophobe;
    public int MP_VS_GENE_calophobe;
    public int MP_VS_GENE_benign_infection;
    public int MP_VS_GENE_safe_house;
    public int MP_VS_GENE_unstable_inception;
    /// <summary>
    /// The eleven co-op gene counters are handled the same way as the versus ones: cleared by the
    /// lifetime branch and never serialized.
    /// </summary>
    public int MP_Coop_GENE_hydrophobe;
    public int MP_Coop_GENE_xerophobe;
    public int MP_Coop_GENE_urbophobe;
    public int MP_Coop_GENE_rurophobe;
    public int MP_Coop_GENE_peniaphobe;
    public int MP_Coop_GENE_plutophobe;
    public int MP_Coop_GENE_frigophobe;
    public int MP_Coop_GENE_calophobe;
    public int MP_Coop_GENE_benign_infection;
    public int MP_Coop_GENE_safe_house;
    public int MP_Coop_GENE_unstable_inception;
    /// <summary>
    /// The eleven single-player disease counters are written after the genes. This set includes
    /// SP_DISEASE_VAMPIRE, which the versus and co-op sets below lack.
    /// </summary>
    public int SP_DISEASE_BACTERIA;
    public int SP_DISEASE_VIRUS;
    public int SP_DISEASE_FUNGUS;
    public int SP_DISEASE_PARASITE;
    public int SP_DISEASE_PRION;
    public int SP_DISEASE_NANO_VIRUS;
    public int SP_DISEASE_BIO_WEAPON;
    public int SP_DISEASE_NEURAX;
    public int SP_DISEASE_NECROA;
    public int SP_DISEASE_SIMIAN_FLU;
    public int SP_DISEASE_VAMPIRE;
    /// <summary>
    /// Versus disease counters, ten fields, are cleared only by the lifetime branch of Reset and
    /// are not serialized.
    /// </summary>
    public int MP_VS_DISEASE_BACTERIA;
    public int MP_VS_DISEASE_VIRUS;
    public int MP_VS_DISEASE_FUNGUS;
    public int MP_VS_DISEASE_PARASITE;
    public int MP_VS_DISEASE_PRION;
    public int MP_VS_DISEASE_NANO_VIRUS;
    public int MP_VS_DISEASE_BIO_WEAPON;
    public int MP_VS_DISEASE_NEURAX;
    public int MP_VS_DISEASE_NECROA;
    public int MP_VS_DISEASE_SIMIAN_FLU;
    /// <summary>
    /// The ten co-op disease counters are handled the same way as the versus ones.
    /// </summary>
    public int MP_Coop_DISEASE_BACTERIA;
    public int MP_Coop_DISEASE_VIRUS;
    public int MP_Coop_DISEASE_FUNGUS;
    public int MP_Coop_DISEASE_PARASITE;
    public int MP_Coop_DISEASE_PRION;
    public int MP_Coop_DISEASE_NANO_VIRUS;
    public int MP_Coop_DISEASE_BIO_WEAPON;
    public int MP_Coop_DISEASE_NEURAX;
    public int MP_Coop_DISEASE_NECROA;
    public int MP_Coop_DISEASE_SIMIAN_FLU;
    /// <summary>
    /// The 20 scenario counters exist only for single player and close the private stream.
    /// </summary>
    public int SP_Scenario_black_death;
    public int SP_Scenario_created_equal;
    public int SP_Scenario_global_warming;
    public int SP_Scenario_golden_age;
    public int SP_Scenario_ice_age;
    public int SP_Scenario_mirror_earth;
    public int SP_Scenario_pirate_plague;
    public int SP_Scenario_shut_down_everything;
    public int SP_Scenario_smallpox;
    public int SP_Scenario_sovereign_default;
    public int SP_Scenario_swine_flu;
    public int SP_Scenario_volcanic_ash;
    public int SP_Scenario_who_cares;
    public int SP_Scenario_xenophobia;
    public int SP_Scenario_artificial_organs;
    public int SP_Scenario_frozen_virus;
    public int SP_Scenario_nipah_virus;
    public int SP_Scenario_unknown_origin;
    public int SP_Scenario_christmas_spirit;
    public int SP_Scenario_teleportation;

    /// <summary>
    /// Returns an array at least targetLength bytes long, copying the old contents into it when it
    /// has to grow. For example, a 128-byte buffer asked for 130 becomes 256, and one asked for 600
    /// goes 256, 512 and returns 1024. Doubling starts from buffer.Length, so the buffer passed in
    /// must be non-empty; both serializers start with 128 bytes.
    /// </summary>
    byte[] EnsureSize(byte[] buffer, int targetLength)
    {
        // When the buffer already fits, the same array comes back. A 128-byte buffer asked for 125
        // bytes is returned unchanged, and the caller's reassignment does nothing.
        if (buffer.Length < targetLength)
        {
            // Doubling keeps reallocations rare: writing the 154 private values reallocates only
            // three times.
            int newLength = buffer.Length * 2;
            while (newLength < targetLength)
                newLength *= 2;
            byte[] buffer2 = new byte[newLength];
            // Only the old length is copied. Bytes past it stay zero until an Encode writes them.
            Buffer.BlockCopy(buffer, 0, buffer2, 0, buffer.Length);
            // The parameter is passed by value, so returning the new array is the only way the
            // growth reaches the caller.
            return buffer2;
        }
        return buffer;
    }

    /// <summary>
    /// Appends one int as five bytes, INT_VALUE and then the value in little-endian order. It
    /// advances offset by 5 and returns the buffer, which may be a new array after growth, so every
    /// call site reassigns buffer. For 300 at offset 0 the bytes are 01 2C 01 00 00, and offset
    /// ends at 5.
    /// </summary>
    byte[] Encode(byte[] buffer, ref int offset, int val)
    {
        // BitConverter.GetBytes on an int yields four bytes, so data.Length is 4 here.
        byte[] data = BitConverter.GetBytes(val);
        // The +1 reserves room for the tag byte in front of the four data bytes.
        buffer = EnsureSize(buffer, offset + data.Length + 1);
        buffer[offset++] = INT_VALUE;
        // BitConverter follows host byte order. On a big-endian host the bytes are reversed, so
        // the stream is always little-endian and reads the same on either kind of machine.
        if (!BitConverter.IsLittleEndian)
            Array.Reverse(data);
        // Data goes right after the tag, at the offset already moved past it by the
        // post-increment.
        Buffer.BlockCopy(data, 0, buffer, offset, data.Length);
        offset += data.Length;
        return buffer;
    }

    /// <summary>
    /// Same layout as the int overload, but tagged FLOAT_VALUE and carrying the single-precision
    /// bit pattern. 1.0f at offset 5 writes 02 00 00 80 3F and leaves offset at 10. Overload
    /// resolution picks this version for float fields, so each field's declared type decides its
    /// tag.
    /// </summary>
    byte[] Encode(byte[] buffer, ref int offset, float val)
    {
        byte[] data = BitConverter.GetBytes(val);
        buffer = EnsureSize(buffer, offset + data.Length + 1);
        buffer[offset++] = FLOAT_VALUE;
        if (!BitConverter.IsLittleEndian)
            Array.Reverse(data);
        Buffer.BlockCopy(data, 0, buffer, offset, data.Length);
        offset += data.Length;
        return buffer;
    }

    /// <summary>
    /// Reads one tagged int at offset and advances offset by 5. If the tag byte is not INT_VALUE,
    /// it logs an error, moves offset back onto that byte and yields 0. The next Decode then reads
    /// the same byte again, so the position stays put until a call expects the tag found there.
    /// There is no length check: running past the end throws IndexOutOfRangeException, and
    /// BlockCopy throws when fewer than four data bytes remain.
    /// </summary>
    void Decode(byte[] buffer, ref int offset, out int val)
    {
        // Offset is advanced past the tag before the comparison, which is why the log message and
        // the rewind both work with offset - 1.
        if (buffer[offset++] != INT_VALUE)
        {
            Debug.LogError("Expected INT_VALUE at " + (offset - 1) + " got '" + buffer[offset - 1] + "'");
            // Undoing the read leaves offset on the unexpected byte instead of past it.
            offset--;
            val = 0;
            return;
        }
        // Four is the size of an Int32. The length is fixed because the format carries no length
        // field.
        int dataLen = 4;
        // The value is copied into a separate four-byte array, so the big-endian reversal never
        // alters the caller's buffer.
        byte[] data = new byte[dataLen];
        Buffer.BlockCopy(buffer, offset, data, 0, dataLen);
        offset += dataLen;
        // This mirrors the encoder: stored bytes are little-endian, so a big-endian host flips
        // them before conversion.
        if (!BitConverter.IsLittleEndian)
            Array.Reverse(data);
        val = BitConverter.ToInt32(data, 0);
    }

    /// <summary>
    /// Float counterpart of the int Decode, with the same tag check, the same rewind-and-zero on
    /// mismatch and the same lack of bounds checks. The four bytes are read back with
    /// BitConverter.ToSingle, which reinterprets the bits written by the float Encode.
    /// </summary>
    void Decode(byte[] buffer, ref int offset, out float val)
    {
        if (buffer[offset++] != FLOAT_VALUE)
        {
            Debug.LogError("Expected FLOAT_VALUE at " + (offset - 1) + " got '" + buffer[offset - 1] + "'");
            offset--;
            val = 0;
            return;
        }
        int dataLen = 4;
        byte[] data = new byte[dataLen];
        Buffer.BlockCopy(buffer, offset, data, 0, dataLen);
        offset += dataLen;
        if (!BitConverter.IsLittleEndian)
            Array.Reverse(data);
        val = BitConverter.ToSingle(data, 0);
    }

    /// <summary>
    /// Builds the public binary stream and converts it to text with CUtils.Base64Encode.
    /// DeserializePublicStats(string) is the inverse. A change to the field list must be made in
    /// SerializePublicStatsBinary and DeserializePublicStats(byte[]) together.
    /// </summary>
    public string SerializePublicStats()
    {
        byte[] buffer = SerializePublicStatsBinary();
        string base64 = CUtils.Base64Encode(buffer);
        return base64;
    }

    /// <summary>
    /// Writes the 33 multiplayer values below, all ints, in a fixed order and returns a copy
    /// trimmed to the bytes used. At five bytes each the result is always 165 bytes. The scratch
    /// buffer starts at 128 bytes, so the 26th value (offset 125, needing 130) grows it once to
    /// 256.
    /// </summary>
    public byte[] SerializePublicStatsBinary()
    {
        // 128 is only the starting capacity. EnsureSize grows it as the writes need.
        byte[] buffer = new byte[128];
        int offset = 0;

        // The order of these calls is the wire format, and DeserializePublicStats(byte[]) reads
        // the same fields in the same sequence. Inserting, removing or reordering a call on one
        // side only shifts every later value onto the wrong field.
        buffer = Encode(buffer, ref offset, MP_GamesPlayed);
        buffer = Encode(buffer, ref offset, MP_GamesCompleted);
        buffer = Encode(buffer, ref offset, MP_GamesWon);
        buffer = Encode(buffer, ref offset, MP_DiseaseUnlockCounter);
        buffer = Encode(buffer, ref offset, MP_GamesDrawn);
        buffer = Encode(buffer, ref offset, MP_Disease_BACTERIA);
        buffer = Encode(buffer, ref offset, MP_Disease_VIRUS);
        buffer = Encode(buffer, ref offset, MP_Disease_BIO_WEAPON);
        buffer = Encode(buffer, ref offset, MP_Disease_FUNGUS);
        buffer = Encode(buffer, ref offset, MP_Disease_PARASITE);
        buffer = Encode(buffer, ref offset, MP_Wins_Disease_BACTERIA);
        buffer = Encode(buffer, ref offset, MP_Wins_Disease_VIRUS);
        buffer = Encode(buffer, ref offset, MP_Wins_Disease_BIO_WEAPON);
        buffer = Encode(buffer, ref offset, MP_Wins_Disease_FUNGUS);
        buffer = Encode(buffer, ref offset, MP_Wins_Disease_PARASITE);
        buffer = Encode(buffer, ref offset, MP_Rating);
        buffer = Encode(buffer, ref offset, MP_HighestRating);
        buffer = Encode(buffer, ref offset, MP_Coop_BestScore_v4_0);
        buffer = Encode(buffer, ref offset, MP_Coop_BestScore_v4_1);
        buffer = Encode(buffer, ref offset, MP_Coop_BestScore_v4_2);
        buffer = Encode(buffer, ref offset, MP_Coop_GamesPlayed);
        buffer = Encode(buffer, ref offset, MP_Coop_GamesWon);
        buffer = Encode(buffer, ref offset, MP_Coop_DiseaseUnlockCounter);
        buffer = Encode(buffer, ref offset, MP_Coop_Disease_BACTERIA);
        buffer = Encode(buffer, ref offset, MP_Coop_Disease_VIRUS);
        // This write starts at offset 125 and is the one that grows the scratch buffer from 128 to
        // 256 bytes.
        buffer = Encode(buffer, ref offset, MP_Coop_Disease_BIO_WEAPON);
        buffer = Encode(buffer, ref offset, MP_Coop_Disease_FUNGUS);
        buffer = Encode(buffer, ref offset, MP_Coop_Disease_PARASITE);
        buffer = Encode(buffer, ref offset, MP_Coop_Wins_Disease_BACTERIA);
        buffer = Encode(buffer, ref offset, MP_Coop_Wins_Disease_VIRUS);
        buffer = Encode(buffer, ref offset, MP_Coop_Wins_Disease_BIO_WEAPON);
        buffer = Encode(buffer, ref offset, MP_Coop_Wins_Disease_FUNGUS);
        buffer = Encode(buffer, ref offset, MP_Coop_Wins_Disease_PARASITE);

        // Copying out exactly offset bytes drops the unused tail of the scratch buffer, so callers
        // get no trailing zero padding.
        byte[] result = new byte[offset];
        Buffer.BlockCopy(buffer, 0, result, 0, offset);
        return result;
    }

    /// <summary>
    /// Converts the text back to bytes with CUtils.Base64DecodeBytes and hands them to the byte
    /// overload, which does the field assignment.
    /// </summary>
    public void DeserializePublicStats(string str)
    {
        byte[] buffer = CUtils.Base64DecodeBytes(str);
        DeserializePublicStats(buffer);
    }

    /// <summary>
    /// Overwrites the 33 public fields in place from a stream made by SerializePublicStatsBinary;
    /// other fields keep their values. Bytes after the 165th are ignored. A tag mismatch logs and
    /// zeroes the affected fields. A shorter stream throws partway through, and the fields read
    /// before that point stay overwritten.
    /// </summary>
    public void DeserializePublicStats(byte[] buffer)
    { 
        // offset is passed by reference to every Decode, so each read starts where the previous
        // one ended.
        int offset = 0;
        // Passing fields as out arguments lets Decode write straight into them, with no
        // temporaries.
        Decode(buffer, ref offset, out MP_GamesPlayed);
        Decode(buffer, ref offset, out MP_GamesCompleted);
        Decode(buffer, ref offset, out MP_GamesWon);
        Decode(buffer, ref offset, out MP_DiseaseUnlockCounter);
        Decode(buffer, ref offset, out MP_GamesDrawn);
        Decode(buffer, ref offset, out MP_Disease_BACTERIA);
        Decode(buffer, ref offset, out MP_Disease_VIRUS);
        Decode(buffer, ref offset, out MP_Disease_BIO_WEAPON);
        Decode(buffer, ref offset, out MP_Disease_FUNGUS);
        Decode(buffer, ref offset, out MP_Disease_PARASITE);
        Decode(buffer, ref offset, out MP_Wins_Disease_BACTERIA);
        Decode(buffer, ref offset, out MP_Wins_Disease_VIRUS);
        Decode(buffer, ref offset, out MP_Wins_Disease_BIO_WEAPON);
        Decode(buffer, ref offset, out MP_Wins_Disease_FUNGUS);
        Decode(buffer, ref offset, out MP_Wins_Disease_PARASITE);
        Decode(buffer, ref offset, out MP_Rating);
        Decode(buffer, ref offset, out MP_HighestRating);
        Decode(buffer, ref offset, out MP_Coop_BestScore_v4_0);
        Decode(buffer, ref offset, out MP_Coop_BestScore_v4_1);
        Decode(buffer, ref offset, out MP_Coop_BestScore_v4_2);
        Decode(buffer, ref offset, out MP_Coop_GamesPlayed);
        Decode(buffer, ref offset, out MP_Coop_GamesWon);
        Decode(buffer, ref offset, out MP_Coop_DiseaseUnlockCounter);
        Decode(buffer, ref offset, out MP_Coop_Disease_BACTERIA);
        Decode(buffer, ref offset, out MP_Coop_Disease_VIRUS);
        Decode(buffer, ref offset, out MP_Coop_Disease_BIO_WEAPON);
        Decode(buffer, ref offset, out MP_Coop_Disease_FUNGUS);
        Decode(buffer, ref offset, out MP_Coop_Disease_PARASITE);
        Decode(buffer, ref offset, out MP_Coop_Wins_Disease_BACTERIA);
        Decode(buffer, ref offset, out MP_Coop_Wins_Disease_VIRUS);
        Decode(buffer, ref offset, out MP_Coop_Wins_Disease_BIO_WEAPON);
        Decode(buffer, ref offset, out MP_Coop_Wins_Disease_FUNGUS);
        Decode(buffer, ref offset, out MP_Coop_Wins_Disease_PARASITE);
    }

    /// <summary>
    /// Reads back the 154 single-player values written by SerializePrivateStatsBinary, 770 bytes in
    /// all. They are seven float totals, three int counters, 58 start countries, 55 genes, 11
    /// diseases and 20 scenarios, and only SP_ fields are touched. Each field's type picks the
    /// Decode overload, so the first seven tags must be FLOAT_VALUE and all later ones INT_VALUE.
    /// </summary>
    public void DeserializePrivateStats(byte[] buffer)
    {
        int offset = 0;
        // The seven float totals take offsets 0 to 34.
        Decode(buffer, ref offset, out SP_Lifetime_Infected);
        Decode(buffer, ref offset, out SP_Lifetime_Killed);
        Decode(buffer, ref offset, out SP_Lifetime_Cured);
        Decode(buffer, ref offset, out SP_Lifetime_Zombies);
        Decode(buffer, ref offset, out SP_Lifetime_Apes);
        Decode(buffer, ref offset, out SP_Lifetime_DNA_Spent);
        Decode(buffer, ref offset, out SP_Lifetime_Bubbles_Popped);
        // From here on every value is an int. SP_Lifetime_Games_Won starts at offset 35, and the
        // two quickest values follow at 40 and 45.
        Decode(buffer, ref offset, out SP_Lifetime_Games_Won);
        Decode(buffer, ref offset, out SP_Quickest_Win);
        Decode(buffer, ref offset, out SP_Quickest_Loss);
        // Start countries begin at offset 50, after ten five-byte values.
        Decode(buffer, ref offset, out SP_Start_Country_usa);
        Decode(buffer, ref offset, out SP_Start_Country_canada);
        Decode(buffer, ref offset, out SP_Start_Country_greenland);
        Decode(buffer, ref offset, out SP_Start_Country_mexico);
        Decode(buffer, ref offset, out SP_Start_Country_brazil);
        Decode(buffer, ref offset, out SP_Start_Country_argentina);
        Decode(buffer, ref offset, out SP_Start_Country_caribbean);
        Decode(buffer, ref offset, out SP_Start_Country_central_america_upper);
        Decode(buffer, ref offset, out SP_Start_Country_south_america_upper);
        Decode(buffer, ref offset, out SP_Start_Country_bolivia);
        Decode(buffer, ref offset, out SP_Start_Country_peru);
        Decode(buffer, ref offset, out SP_Start_Country_iceland);
        Decode(buffer, ref offset, out SP_Start_Country_spain);
        Decode(buffer, ref offset, out SP_Start_Country_united_kingdom);
        Decode(buffer, ref offset, out SP_Start_Country_france);
        Decode(buffer, ref offset, out SP_Start_Country_germany);
        Decode(buffer, ref offset, out SP_Start_Country_italy);
        Decode(buffer, ref offset, out SP_Start_Country_poland);
        Decode(buffer, ref offset, out SP_Start_Country_ukraine);
        Decode(buffer, ref offset, out SP_Start_Country_norway);
        Decode(buffer, ref offset, out SP_Start_Country_sweden);
        Decode(buffer, ref offset, out SP_Start_Country_finland);
        Decode(buffer, ref offset, out SP_Start_Country_russia);
        Decode(buffer, ref offset, out SP_Start_Country_turkey);
        Decode(buffer, ref offset, out SP_Start_Country_balcan_states);
        Decode(buffer, ref offset, out SP_Start_Country_baltic_states);
        Decode(buffer, ref offset, out SP_Start_Country_madagascar);
        Decode(buffer, ref offset, out SP_Start_Country_egypt);
        Decode(buffer, ref offset, out SP_Start_Country_east_africa);
        Decode(buffer, ref offset, out SP_Start_Country_western_africa);
        Decode(buffer, ref offset, out SP_Start_Country_central_africa);
        Decode(buffer, ref offset, out SP_Start_Country_morroco);
        Decode(buffer, ref offset, out SP_Start_Country_libya);
        Decode(buffer, ref offset, out SP_Start_Country_sudan);
        Decode(buffer, ref offset, out SP_Start_Country_south_africa);
        Decode(buffer, ref offset, out SP_Start_Country_indonesia);
        Decode(buffer, ref offset, out SP_Start_Country_new_zealand);
        Decode(buffer, ref offset, out SP_Start_Country_philipines);
        Decode(buffer, ref offset, out SP_Start_Country_south_east_asia);
        Decode(buffer, ref offset, out SP_Start_Country_australia);
        Decode(buffer, ref offset, out SP_Start_Country_china);
        Decode(buffer, ref offset, out SP_Start_Country_india);
        Decode(buffer, ref offset, out SP_Start_Country_japan);
        Decode(buffer, ref offset, out SP_Start_Country_koreas);
        Decode(buffer, ref offset, out SP_Start_Country_central_asia);
        Decode(buffer, ref offset, out SP_Start_Country_middle_east);
        Decode(buffer, ref offset, out SP_Start_Country_pakistan);
        Decode(buffer, ref offset, out SP_Start_Country_afghanistan);
        Decode(buffer, ref offset, out SP_Start_Country_iran);
        Decode(buffer, ref offset, out SP_Start_Country_papua);
        Decode(buffer, ref offset, out SP_Start_Country_central_european_states);
        Decode(buffer, ref offset, out SP_Start_Country_soudi_arabia);
        Decode(buffer, ref offset, out SP_Start_Country_kazakhstan);
        Decode(buffer, ref offset, out SP_Start_Country_iraq);
        Decode(buffer, ref offset, out SP_Start_Country_botswana);
        Decode(buffer, ref offset, out SP_Start_Country_zimbabwe);
        Decode(buffer, ref offset, out SP_Start_Country_angola);
        Decode(buffer, ref offset, out SP_Start_Country_algeria);

        // Genes begin at offset 340, after 68 values.
        Decode(buffer, ref offset, out SP_GENE_arid_bonus);
        Decode(buffer, ref offset, out SP_GENE_humid_bonus);
        Decode(buffer, ref offset, out SP_GENE_rural_bonus);
        Decode(buffer, ref offset, out SP_GENE_urban_bonus);
        Decode(buffer, ref offset, out SP_GENE_resiliance);
        Decode(buffer, ref offset, out SP_GENE_mutation_bonus);
        Decode(buffer, ref offset, out SP_GENE_mutation_limit);
        Decode(buffer, ref offset, out SP_GENE_genetic_mimic);
        Decode(buffer, ref offset, out SP_GENE_transmission_mutation);
        Decode(buffer, ref offset, out SP_GENE_ability_mutation);
        Decode(buffer, ref offset, out SP_GENE_bonus_dna);
        Decode(buffer, ref offset, out SP_GENE_orange_dna);
        Decode(buffer, ref offset, out SP_GENE_red_dna);
        Decode(buffer, ref offset, out SP_GENE_blue_dna);
        Decode(buffer, ref offset, out SP_GENE_auto_pop);
        Decode(buffer, ref offset, out SP_GENE_land_bonus);
        Decode(buffer, ref offset, out SP_GENE_air_bonus);
        Decode(buffer, ref offset, out SP_GENE_sea_bonus);
        Decode(buffer, ref offset, out SP_GENE_border_breaker);
        Decode(buffer, ref offset, out SP_GENE_home_advantage);
        Decode(buffer, ref offset, out SP_GENE_devolver);
        Decode(buffer, ref offset, out SP_GENE_static_devolve);
        Decode(buffer, ref offset, out SP_GENE_static_symptoms);
        Decode(buffer, ref offset, out SP_GENE_static_abilities);
        Decode(buffer, ref offset, out SP_GENE_static_transmission);
        Decode(buffer, ref offset, out SP_GENE_zday_dead_increase);
        Decode(buffer, ref offset, out SP_GENE_less_z_decay);
        Decode(buffer, ref offset, out SP_GENE_less_hot_decay);
        Decode(buffer, ref offset, out SP_GENE_z_conversion);
        Decode(buffer, ref offset, out SP_GENE_cheaper_aa);
        Decode(buffer, ref offset, out SP_GENE_latent_catalyst);
        Decode(buffer, ref offset, out SP_GENE_cortisol_sensitivity);
        Decode(buffer, ref offset, out SP_GENE_atp_overdose);
        Decode(buffer, ref offset, out SP_GENE_ion_deficit);
        Decode(buffer, ref offset, out SP_GENE_ion_surge);
        Decode(buffer, ref offset, out SP_GENE_adrenal_surge);
        Decode(buffer, ref offset, out SP_GENE_leadership);
        Decode(buffer, ref offset, out SP_GENE_viral_affinity);
        Decode(buffer, ref offset, out SP_GENE_together_strong);
        Decode(buffer, ref offset, out SP_GENE_call_of_the_wild);
        Decode(buffer, ref offset, out SP_GENE_satanic_meditation);
        Decode(buffer, ref offset, out SP_GENE_demonic_engineering);
        Decode(buffer, ref offset, out SP_GENE_undercover_vamp);
        Decode(buffer, ref offset, out SP_GENE_more_with_less);
        Decode(buffer, ref offset, out SP_GENE_dna_frenzy);
        Decode(buffer, ref offset, out SP_GENE_longer_life);
        Decode(buffer, ref offset, out SP_GENE_spoils_of_war);
        Decode(buffer, ref offset, out SP_GENE_rage_syndrome);
        Decode(buffer, ref offset, out SP_GENE_blood_lust);
        Decode(buffer, ref offset, out SP_GENE_feeding_frenzy);
        Decode(buffer, ref offset, out SP_GENE_migration);
        Decode(buffer, ref offset, out SP_GENE_gliding);
        Decode(buffer, ref offset, out SP_GENE_jet_stream);
        Decode(buffer, ref offset, out SP_GENE_desperation);
        Decode(buffer, ref offset, out SP_GENE_hard_landing);

        // Diseases begin at offset 615, after 123 values.
        Decode(buffer, ref offset, out SP_DISEASE_BACTERIA);
        Decode(buffer, ref offset, out SP_DISEASE_VIRUS);
        Decode(buffer, ref offset, out SP_DISEASE_FUNGUS);
        Decode(buffer, ref offset, out SP_DISEASE_PARASITE);
        Decode(buffer, ref offset, out SP_DISEASE_PRION);
        Decode(buffer, ref offset, out SP_DISEASE_NANO_VIRUS);
        Decode(buffer, ref offset, out SP_DISEASE_BIO_WEAPON);
        Decode(buffer, ref offset, out SP_DISEASE_NEURAX);
        Decode(buffer, ref offset, out SP_DISEASE_NECROA);
        Decode(buffer, ref offset, out SP_DISEASE_SIMIAN_FLU);
        Decode(buffer, ref offset, out SP_DISEASE_VAMPIRE);

        // Scenarios begin at offset 670, after 134 values, and the last one ends at byte 770.
        Decode(buffer, ref offset, out SP_Scenario_black_death);
        Decode(buffer, ref offset, out SP_Scenario_created_equal);
        Decode(buffer, ref offset, out SP_Scenario_global_warming);
        Decode(buffer, ref offset, out SP_Scenario_golden_age);
        Decode(buffer, ref offset, out SP_Scenario_ice_age);
        Decode(buffer, ref offset, out SP_Scenario_mirror_earth);
        Decode(buffer, ref offset, out SP_Scenario_pirate_plague);
        Decode(buffer, ref offset, out SP_Scenario_shut_down_everything);
        Decode(buffer, ref offset, out SP_Scenario_smallpox);
        Decode(buffer, ref offset, out SP_Scenario_sovereign_default);
        Decode(buffer, ref offset, out SP_Scenario_swine_flu);
        Decode(buffer, ref offset, out SP_Scenario_volcanic_ash);
        Decode(buffer, ref offset, out SP_Scenario_who_cares);
        Decode(buffer, ref offset, out SP_Scenario_xenophobia);
        Decode(buffer, ref offset, out SP_Scenario_artificial_organs);
        Decode(buffer, ref offset, out SP_Scenario_frozen_virus);
        Decode(buffer, ref offset, out SP_Scenario_nipah_virus);
        Decode(buffer, ref offset, out SP_Scenario_unknown_origin);
        Decode(buffer, ref offset, out SP_Scenario_christmas_spirit);
        Decode(buffer, ref offset, out SP_Scenario_teleportation);
    }

    /// <summary>
    /// Writes the same 154 single-player values in the same order that DeserializePrivateStats
    /// reads them, and returns exactly 770 bytes. From 128 bytes, the scratch buffer grows to 256
    /// at the 26th value, to 512 at the 52nd and to 1024 at the 103rd. This stream has no Base64
    /// wrapper in this class.
    /// </summary>
    public byte[] SerializePrivateStatsBinary()
    {
        byte[] buffer = new byte[128];
        int offset = 0;

        // These seven float fields select the float Encode and get FLOAT_VALUE tags. From
        // SP_Lifetime_Games_Won on, every value is tagged INT_VALUE.
        buffer = Encode(buffer, ref offset, SP_Lifetime_Infected);
        buffer = Encode(buffer, ref offset, SP_Lifetime_Killed);
        buffer = Encode(buffer, ref offset, SP_Lifetime_Cured);
        buffer = Encode(buffer, ref offset, SP_Lifetime_Zombies);
        buffer = Encode(buffer, ref offset, SP_Lifetime_Apes);
        buffer = Encode(buffer, ref offset, SP_Lifetime_DNA_Spent);
        buffer = Encode(buffer, ref offset, SP_Lifetime_Bubbles_Popped);
        buffer = Encode(buffer, ref offset, SP_Lifetime_Games_Won);
        buffer = Encode(buffer, ref offset, SP_Quickest_Win);
        buffer = Encode(buffer, ref offset, SP_Quickest_Loss);
        // The start-country block holds 58 values, in declaration order and in the order
        // DeserializePrivateStats reads them.
        buffer = Encode(buffer, ref offset, SP_Start_Country_usa);
        buffer = Encode(buffer, ref offset, SP_Start_Country_canada);
        buffer = Encode(buffer, ref offset, SP_Start_Country_greenland);
        buffer = Encode(buffer, ref offset, SP_Start_Country_mexico);
        buffer = Encode(buffer, ref offset, SP_Start_Country_brazil);
        buffer = Encode(buffer, ref offset, SP_Start_Country_argentina);
        buffer = Encode(buffer, ref offset, SP_Start_Country_caribbean);
        buffer = Encode(buffer, ref offset, SP_Start_Country_central_america_upper);
        buffer = Encode(buffer, ref offset, SP_Start_Country_south_america_upper);
        buffer = Encode(buffer, ref offset, SP_Start_Country_bolivia);
        buffer = Encode(buffer, ref offset, SP_Start_Country_peru);
        buffer = Encode(buffer, ref offset, SP_Start_Country_iceland);
        buffer = Encode(buffer, ref offset, SP_Start_Country_spain);
        buffer = Encode(buffer, ref offset, SP_Start_Country_united_kingdom);
        buffer = Encode(buffer, ref offset, SP_Start_Country_france);
        buffer = Encode(buffer, ref offset, SP_Start_Country_germany);
        buffer = Encode(buffer, ref offset, SP_Start_Country_italy);
        buffer = Encode(buffer, ref offset, SP_Start_Country_poland);
        buffer = Encode(buffer, ref offset, SP_Start_Country_ukraine);
        buffer = Encode(buffer, ref offset, SP_Start_Country_norway);
        buffer = Encode(buffer, ref offset, SP_Start_Country_sweden);
        buffer = Encode(buffer, ref offset, SP_Start_Country_finland);
        buffer = Encode(buffer, ref offset, SP_Start_Country_russia);
        buffer = Encode(buffer, ref offset, SP_Start_Country_turkey);
        buffer = Encode(buffer, ref offset, SP_Start_Country_balcan_states);
        buffer = Encode(buffer, ref offset, SP_Start_Country_baltic_states);
        buffer = Encode(buffer, ref offset, SP_Start_Country_madagascar);
        buffer = Encode(buffer, ref offset, SP_Start_Country_egypt);
        buffer = Encode(buffer, ref offset, SP_Start_Country_east_africa);
        buffer = Encode(buffer, ref offset, SP_Start_Country_western_africa);
        buffer = Encode(buffer, ref offset, SP_Start_Country_central_africa);
        buffer = Encode(buffer, ref offset, SP_Start_Country_morroco);
        buffer = Encode(buffer, ref offset, SP_Start_Country_libya);
        buffer = Encode(buffer, ref offset, SP_Start_Country_sudan);
        buffer = Encode(buffer, ref offset, SP_Start_Country_south_africa);
        buffer = Encode(buffer, ref offset, SP_Start_Country_indonesia);
        buffer = Encode(buffer, ref offset, SP_Start_Country_new_zealand);
        buffer = Encode(buffer, ref offset, SP_Start_Country_philipines);
        buffer = Encode(buffer, ref offset, SP_Start_Country_south_east_asia);
        buffer = Encode(buffer, ref offset, SP_Start_Country_australia);
        buffer = Encode(buffer, ref offset, SP_Start_Country_china);
        buffer = Encode(buffer, ref offset, SP_Start_Country_india);
        buffer = Encode(buffer, ref offset, SP_Start_Country_japan);
        buffer = Encode(buffer, ref offset, SP_Start_Country_koreas);
        buffer = Encode(buffer, ref offset, SP_Start_Country_central_asia);
        buffer = Encode(buffer, ref offset, SP_Start_Country_middle_east);
        buffer = Encode(buffer, ref offset, SP_Start_Country_pakistan);
        buffer = Encode(buffer, ref offset, SP_Start_Country_afghanistan);
        buffer = Encode(buffer, ref offset, SP_Start_Country_iran);
        buffer = Encode(buffer, ref offset, SP_Start_Country_papua);
        buffer = Encode(buffer, ref offset, SP_Start_Country_central_european_states);
        buffer = Encode(buffer, ref offset, SP_Start_Country_soudi_arabia);
        buffer = Encode(buffer, ref offset, SP_Start_Country_kazakhstan);
        buffer = Encode(buffer, ref offset, SP_Start_Country_iraq);
        buffer = Encode(buffer, ref offset, SP_Start_Country_botswana);
        buffer = Encode(buffer, ref offset, SP_Start_Country_zimbabwe);
        buffer = Encode(buffer, ref offset, SP_Start_Country_angola);
        buffer = Encode(buffer, ref offset, SP_Start_Country_algeria);
        // The gene block of 55 values follows with no separator. The stream has no section
        // markers, so block boundaries exist only as value counts.
        buffer = Encode(buffer, ref offset, SP_GENE_arid_bonus);
        buffer = Encode(buffer, ref offset, SP_GENE_humid_bonus);
        buffer = Encode(buffer, ref offset, SP_GENE_rural_bonus);
        buffer = Encode(buffer, ref offset, SP_GENE_urban_bonus);
        buffer = Encode(buffer, ref offset, SP_GENE_resiliance);
        buffer = Encode(buffer, ref offset, SP_GENE_mutation_bonus);
        buffer = Encode(buffer, ref offset, SP_GENE_mutation_limit);
        buffer = Encode(buffer, ref offset, SP_GENE_genetic_mimic);
        buffer = Encode(buffer, ref offset, SP_GENE_transmission_mutation);
        buffer = Encode(buffer, ref offset, SP_GENE_ability_mutation);
        buffer = Encode(buffer, ref offset, SP_GENE_bonus_dna);
        buffer = Encode(buffer, ref offset, SP_GENE_orange_dna);
        buffer = Encode(buffer, ref offset, SP_GENE_red_dna);
        buffer = Encode(buffer, ref offset, SP_GENE_blue_dna);
        buffer = Encode(buffer, ref offset, SP_GENE_auto_pop);
        buffer = Encode(buffer, ref offset, SP_GENE_land_bonus);
        buffer = Encode(buffer, ref offset, SP_GENE_air_bonus);
        buffer = Encode(buffer, ref offset, SP_GENE_sea_bonus);
        buffer = Encode(buffer, ref offset, SP_GENE_border_breaker);
        buffer = Encode(buffer, ref offset, SP_GENE_home_advantage);
        buffer = Encode(buffer, ref offset, SP_GENE_devolver);
        buffer = Encode(buffer, ref offset, SP_GENE_static_devolve);
        buffer = Encode(buffer, ref offset, SP_GENE_static_symptoms);
        buffer = Encode(buffer, ref offset, SP_GENE_static_abilities);
        buffer = Encode(buffer, ref offset, SP_GENE_static_transmission);
        buffer = Encode(buffer, ref offset, SP_GENE_zday_dead_increase);
        buffer = Encode(buffer, ref offset, SP_GENE_less_z_decay);
        buffer = Encode(buffer, ref offset, SP_GENE_less_hot_decay);
        buffer = Encode(buffer, ref offset, SP_GENE_z_conversion);
        buffer = Encode(buffer, ref offset, SP_GENE_cheaper_aa);
        buffer = Encode(buffer, ref offset, SP_GENE_latent_catalyst);
        buffer = Encode(buffer, ref offset, SP_GENE_cortisol_sensitivity);
        buffer = Encode(buffer, ref offset, SP_GENE_atp_overdose);
        buffer = Encode(buffer, ref offset, SP_GENE_ion_deficit);
        buffer = Encode(buffer, ref offset, SP_GENE_ion_surge);
        buffer = Encode(buffer, ref offset, SP_GENE_adrenal_surge);
        buffer = Encode(buffer, ref offset, SP_GENE_leadership);
        buffer = Encode(buffer, ref offset, SP_GENE_viral_affinity);
        buffer = Encode(buffer, ref offset, SP_GENE_together_strong);
        buffer = Encode(buffer, ref offset, SP_GENE_call_of_the_wild);
        buffer = Encode(buffer, ref offset, SP_GENE_satanic_meditation);
        buffer = Encode(buffer, ref offset, SP_GENE_demonic_engineering);
        buffer = Encode(buffer, ref offset, SP_GENE_undercover_vamp);
        buffer = Encode(buffer, ref offset, SP_GENE_more_with_less);
        buffer = Encode(buffer, ref offset, SP_GENE_dna_frenzy);
        buffer = Encode(buffer, ref offset, SP_GENE_longer_life);
        buffer = Encode(buffer, ref offset, SP_GENE_spoils_of_war);
        buffer = Encode(buffer, ref offset, SP_GENE_rage_syndrome);
        buffer = Encode(buffer, ref offset, SP_GENE_blood_lust);
        buffer = Encode(buffer, ref offset, SP_GENE_feeding_frenzy);
        buffer = Encode(buffer, ref offset, SP_GENE_migration);
        buffer = Encode(buffer, ref offset, SP_GENE_gliding);
        buffer = Encode(buffer, ref offset, SP_GENE_jet_stream);
        buffer = Encode(buffer, ref offset, SP_GENE_desperation);
        buffer = Encode(buffer, ref offset, SP_GENE_hard_landing);
        // The disease block holds eleven values, with SP_DISEASE_VAMPIRE last, before the
        // scenarios.
        buffer = Encode(buffer, ref offset, SP_DISEASE_BACTERIA);
        buffer = Encode(buffer, ref offset, SP_DISEASE_VIRUS);
        buffer = Encode(buffer, ref offset, SP_DISEASE_FUNGUS);
        buffer = Encode(buffer, ref offset, SP_DISEASE_PARASITE);
        buffer = Encode(buffer, ref offset, SP_DISEASE_PRION);
        buffer = Encode(buffer, ref offset, SP_DISEASE_NANO_VIRUS);
        buffer = Encode(buffer, ref offset, SP_DISEASE_BIO_WEAPON);
        buffer = Encode(buffer, ref offset, SP_DISEASE_NEURAX);
        buffer = Encode(buffer, ref offset, SP_DISEASE_NECROA);
        buffer = Encode(buffer, ref offset, SP_DISEASE_SIMIAN_FLU);
        buffer = Encode(buffer, ref offset, SP_DISEASE_VAMPIRE);

        // A field appended here must also be appended at the end of DeserializePrivateStats. An
        // older 770-byte stream then ends before it, and the extra Decode throws
        // IndexOutOfRangeException instead of yielding 0.
        buffer = Encode(buffer, ref offset, SP_Scenario_black_death);
        buffer = Encode(buffer, ref offset, SP_Scenario_created_equal);
        buffer = Encode(buffer, ref offset, SP_Scenario_global_warming);
        buffer = Encode(buffer, ref offset, SP_Scenario_golden_age);
        buffer = Encode(buffer, ref offset, SP_Scenario_ice_age);
        buffer = Encode(buffer, ref offset, SP_Scenario_mirror_earth);
        buffer = Encode(buffer, ref offset, SP_Scenario_pirate_plague);
        buffer = Encode(buffer, ref offset, SP_Scenario_shut_down_everything);
        buffer = Encode(buffer, ref offset, SP_Scenario_smallpox);
        buffer = Encode(buffer, ref offset, SP_Scenario_sovereign_default);
        buffer = Encode(buffer, ref offset, SP_Scenario_swine_flu);
        buffer = Encode(buffer, ref offset, SP_Scenario_volcanic_ash);
        buffer = Encode(buffer, ref offset, SP_Scenario_who_cares);
        buffer = Encode(buffer, ref offset, SP_Scenario_xenophobia);
        buffer = Encode(buffer, ref offset, SP_Scenario_artificial_organs);
        buffer = Encode(buffer, ref offset, SP_Scenario_frozen_virus);
        buffer = Encode(buffer, ref offset, SP_Scenario_nipah_virus);
        buffer = Encode(buffer, ref offset, SP_Scenario_unknown_origin);
        buffer = Encode(buffer, ref offset, SP_Scenario_christmas_spirit);
        buffer = Encode(buffer, ref offset, SP_Scenario_teleportation);
        // The copy is trimmed to the bytes actually written, 770 for the current field list.
        byte[] result = new byte[offset];
        Buffer.BlockCopy(buffer, 0, result, 0, offset);
        return result;
    }

	/// <summary>
	/// Starts a new stats period tagged newStatsVersion. It sets every counter in the public
	/// stream, plus MP_UnrankedGamesWon, to its starting value. With resetLifetimeStats true it
	/// also zeroes the lifetime totals, start-country, gene, disease and scenario counters of every
	/// mode; otherwise those keep their values. Each call ends with a save.
	/// </summary>
	public void Reset(int newStatsVersion, bool resetLifetimeStats = false)
    {
		// The version is stored before the counters are cleared. Nothing else in this class reads
		// it.
		this.MP_StatsVersion = newStatsVersion;

		this.MP_GamesPlayed = 0;
		
		this.MP_GamesCompleted = 0;
		this.MP_GamesWon = 0;
        this.MP_UnrankedGamesWon = 0;
        this.MP_DiseaseUnlockCounter = 0;
		this.MP_GamesDrawn = 0;
		this.MP_Disease_BACTERIA = 0;
		this.MP_Disease_VIRUS = 0;
		this.MP_Disease_BIO_WEAPON = 0;
		this.MP_Disease_FUNGUS = 0;
		this.MP_Disease_PARASITE = 0;
		this.MP_Wins_Disease_BACTERIA = 0;
		this.MP_Wins_Disease_VIRUS = 0;
		this.MP_Wins_Disease_BIO_WEAPON = 0;
		this.MP_Wins_Disease_FUNGUS = 0;
		this.MP_Wins_Disease_PARASITE = 0;
		// Rating restarts at 1000 and the highest rating at 0. Each is set on its own, not derived
		// from the other.
		this.MP_Rating = 1000;
		this.MP_HighestRating = 0;
		// The co-op best scores take IPlayerInfo.NoCoopBestScore as their cleared value instead of
		// zero.
		this.MP_Coop_BestScore_v4_0 = IPlayerInfo.NoCoopBestScore;
		this.MP_Coop_BestScore_v4_1 = IPlayerInfo.NoCoopBestScore;
		this.MP_Coop_BestScore_v4_2 = IPlayerInfo.NoCoopBestScore;
		this.MP_Coop_GamesPlayed = 0;
		this.MP_Coop_GamesWon = 0;
		this.MP_Coop_DiseaseUnlockCounter = 0;
		this.MP_Coop_Disease_BACTERIA = 0;
		this.MP_Coop_Disease_VIRUS = 0;
		this.MP_Coop_Disease_BIO_WEAPON = 0;
		this.MP_Coop_Disease_FUNGUS = 0;
		this.MP_Coop_Disease_PARASITE = 0;
		this.MP_Coop_Wins_Disease_BACTERIA = 0;
		this.MP_Coop_Wins_Disease_VIRUS = 0;
		this.MP_Coop_Wins_Disease_BIO_WEAPON = 0;
		this.MP_Coop_Wins_Disease_FUNGUS = 0;
		this.MP_Coop_Wins_Disease_PARASITE = 0;
		
		// With false, every field below survives the reset, including all single-player data
		// written by SerializePrivateStatsBinary.
		if (resetLifetimeStats)
        {
			// Totals for single player, versus and co-op are cleared together, so this method
			// cannot reset one mode's lifetime data without the others.
			this.SP_Lifetime_Infected = 0f;
			this.MP_VS_Lifetime_Infected = 0f;
			this.MP_Coop_Lifetime_Infected = 0f;
			this.SP_Lifetime_Killed = 0f;
			this.MP_VS_Lifetime_Killed = 0f;
			this.MP_Coop_Lifetime_Killed = 0f;
			this.SP_Lifetime_Cured = 0f;
			this.MP_VS_Lifetime_Cured = 0f;
			this.MP_Coop_Lifetime_Cured = 0f;
			this.SP_Lifetime_Zombies = 0f;
			this.SP_Lifetime_Apes = 0f;
			this.SP_Lifetime_DNA_Spent = 0f;
			this.MP_VS_Lifetime_DNA_Spent = 0f;
			this.MP_Coop_Lifetime_DNA_Spent = 0f;
			this.SP_Lifetime_Bubbles_Popped = 0f;
			this.MP_VS_Lifetime_Bubbles_Popped = 0f;
			this.MP_Coop_Lifetime_Bubbles_Popped = 0f;
			this.SP_Lifetime_Games_Won = 0;
			this.MP_VS_Lifetime_Games_Won = 0;
			this.MP_Coop_Lifetime_Games_Won = 0;
			// The quickest win and loss values also go back to 0 for all three modes.
			this.SP_Quickest_Win = 0;
			this.MP_VS_Quickest_Win = 0;
			this.MP_Coop_Quickest_Win = 0;
			this.SP_Quickest_Loss = 0;
			this.MP_VS_Quickest_Loss = 0;
			this.MP_Coop_Quickest_Loss = 0;
			// Start counters for all three modes are cleared, 58 per mode.
			this.SP_Start_Country_usa = 0;
			this.SP_Start_Country_canada = 0;
			this.SP_Start_Country_greenland = 0;
			this.SP_Start_Country_mexico = 0;
			this.SP_Start_Country_brazil = 0;
			this.SP_Start_Country_argentina = 0;
			this.SP_Start_Country_caribbean = 0;
			this.SP_Start_Country_central_america_upper = 0;
			this.SP_Start_Country_south_america_upper = 0;
			this.SP_Start_Country_bolivia = 0;
			this.SP_Start_Country_peru = 0;
			this.SP_Start_Country_iceland = 0;
			this.SP_Start_Country_spain = 0;
			this.SP_Start_Country_united_kingdom = 0;
			this.SP_Start_Country_france = 0;
			this.SP_Start_Country_germany = 0;
			this.SP_Start_Country_italy = 0;
			this.SP_Start_Country_poland = 0;
			this.SP_Start_Country_ukraine = 0;
			this.SP_Start_Country_norway = 0;
			this.SP_Start_Country_sweden = 0;
			this.SP_Start_Country_finland = 0;
			this.SP_Start_Country_russia = 0;
			this.SP_Start_Country_turkey = 0;
			this.SP_Start_Country_balcan_states = 0;
			this.SP_Start_Country_baltic_states = 0;
			this.SP_Start_Country_madagascar = 0;
			this.SP_Start_Country_egypt = 0;
			this.SP_Start_Country_east_africa = 0;
			this.SP_Start_Country_western_africa = 0;
			this.SP_Start_Country_central_africa = 0;
			this.SP_Start_Country_morroco = 0;
			this.SP_Start_Country_libya = 0;
			this.SP_Start_Country_sudan = 0;
			this.SP_Start_Country_south_africa = 0;
			this.SP_Start_Country_indonesia = 0;
			this.SP_Start_Country_new_zealand = 0;
			this.SP_Start_Country_philipines = 0;
			this.SP_Start_Country_south_east_asia = 0;
			this.SP_Start_Country_australia = 0;
			this.SP_Start_Country_china = 0;
			this.SP_Start_Country_india = 0;
			this.SP_Start_Country_japan = 0;
			this.SP_Start_Country_koreas = 0;
			this.SP_Start_Country_central_asia = 0;
			this.SP_Start_Country_middle_east = 0;
			this.SP_Start_Country_pakistan = 0;
			this.SP_Start_Country_afghanistan = 0;
			this.SP_Start_Country_iran = 0;
			this.SP_Start_Country_papua = 0;
			this.SP_Start_Country_central_european_states = 0;
			this.SP_Start_Country_soudi_arabia = 0;
			this.SP_Start_Country_kazakhstan = 0;
			this.SP_Start_Country_iraq = 0;
			this.SP_Start_Country_botswana = 0;
			this.SP_Start_Country_zimbabwe = 0;
			this.SP_Start_Country_angola = 0;
			this.SP_Start_Country_algeria = 0;
			this.MP_VS_Start_Country_usa = 0;
			this.MP_VS_Start_Country_canada = 0;
			this.MP_VS_Start_Country_greenland = 0;
			this.MP_VS_Start_Country_mexico = 0;
			this.MP_VS_Start_Country_brazil = 0;
			this.MP_VS_Start_Country_argentina = 0;
			this.MP_VS_Start_Country_caribbean = 0;
			this.MP_VS_Start_Country_central_america_upper = 0;
			this.MP_VS_Start_Country_south_america_upper = 0;
			this.MP_VS_Start_Country_bolivia = 0;
			this.MP_VS_Start_Country_peru = 0;
			this.MP_VS_Start_Country_iceland = 0;
			this.MP_VS_Start_Country_spain = 0;
			this.MP_VS_Start_Country_united_kingdom = 0;
			this.MP_VS_Start_Country_france = 0;
			this.MP_VS_Start_Country_germany = 0;
			this.MP_VS_Start_Country_italy = 0;
			this.MP_VS_Start_Country_poland = 0;
			this.MP_VS_Start_Country_ukraine = 0;
			this.MP_VS_Start_Country_norway = 0;
			this.MP_VS_Start_Country_sweden = 0;
			this.MP_VS_Start_Country_finland = 0;
			this.MP_VS_Start_Country_russia = 0;
			this.MP_VS_Start_Country_turkey = 0;
			this.MP_VS_Start_Country_balcan_states = 0;
			this.MP_VS_Start_Country_baltic_states = 0;
			this.MP_VS_Start_Country_madagascar = 0;
			this.MP_VS_Start_Country_egypt = 0;
			this.MP_VS_Start_Country_east_africa = 0;
			this.MP_VS_Start_Country_western_africa = 0;
			this.MP_VS_Start_Country_central_africa = 0;
			this.MP_VS_Start_Country_morroco = 0;
			this.MP_VS_Start_Country_libya = 0;
			this.MP_VS_Start_Country_sudan = 0;
			this.MP_VS_Start_Country_south_africa = 0;
			this.MP_VS_Start_Country_indonesia = 0;
			this.MP_VS_Start_Country_new_zealand = 0;
			this.MP_VS_Start_Country_philipines = 0;
			this.MP_VS_Start_Country_south_east_asia = 0;
			this.MP_VS_Start_Country_australia = 0;
			this.MP_VS_Start_Country_china = 0;
			this.MP_VS_Start_Country_india = 0;
			this.MP_VS_Start_Country_japan = 0;
			this.MP_VS_Start_Country_koreas = 0;
			this.MP_VS_Start_Country_central_asia = 0;
			this.MP_VS_Start_Country_middle_east = 0;
			this.MP_VS_Start_Country_pakistan = 0;
			this.MP_VS_Start_Country_afghanistan = 0;
			this.MP_VS_Start_Country_iran = 0;
			this.MP_VS_Start_Country_papua = 0;
			this.MP_VS_Start_Country_central_european_states = 0;
			this.MP_VS_Start_Country_soudi_arabia = 0;
			this.MP_VS_Start_Country_kazakhstan = 0;
			this.MP_VS_Start_Country_iraq = 0;
			this.MP_VS_Start_Country_botswana = 0;
			this.MP_VS_Start_Country_zimbabwe = 0;
			this.MP_VS_Start_Country_angola = 0;
			this.MP_VS_Start_Country_algeria = 0;
			this.MP_Coop_Start_Country_usa = 0;
			this.MP_Coop_Start_Country_canada = 0;
			this.MP_Coop_Start_Country_greenland = 0;
			this.MP_Coop_Start_Country_mexico = 0;
			this.MP_Coop_Start_Country_brazil = 0;
			this.MP_Coop_Start_Country_argentina = 0;
			this.MP_Coop_Start_Country_caribbean = 0;
			this.MP_Coop_Start_Country_central_america_upper = 0;
			this.MP_Coop_Start_Country_south_america_upper = 0;
			this.MP_Coop_Start_Country_bolivia = 0;
			this.MP_Coop_Start_Country_peru = 0;
			this.MP_Coop_Start_Country_iceland = 0;
			this.MP_Coop_Start_Country_spain = 0;
			this.MP_Coop_Start_Country_united_kingdom = 0;
			this.MP_Coop_Start_Country_france = 0;
			this.MP_Coop_Start_Country_germany = 0;
			this.MP_Coop_Start_Country_italy = 0;
			this.MP_Coop_Start_Country_poland = 0;
			this.MP_Coop_Start_Country_ukraine = 0;
			this.MP_Coop_Start_Country_norway = 0;
			this.MP_Coop_Start_Country_sweden = 0;
			this.MP_Coop_Start_Country_finland = 0;
			this.MP_Coop_Start_Country_russia = 0;
			this.MP_Coop_Start_Country_turkey = 0;
			this.MP_Coop_Start_Country_balcan_states = 0;
			this.MP_Coop_Start_Country_baltic_states = 0;
			this.MP_Coop_Start_Country_madagascar = 0;
			this.MP_Coop_Start_Country_egypt = 0;
			this.MP_Coop_Start_Country_east_africa = 0;
			this.MP_Coop_Start_Country_western_africa = 0;
			this.MP_Coop_Start_Country_central_africa = 0;
			this.MP_Coop_Start_Country_morroco = 0;
			this.MP_Coop_Start_Country_libya = 0;
			this.MP_Coop_Start_Country_sudan = 0;
			this.MP_Coop_Start_Country_south_africa = 0;
			this.MP_Coop_Start_Country_indonesia = 0;
			this.MP_Coop_Start_Country_new_zealand = 0;
			this.MP_Coop_Start_Country_philipines = 0;
			this.MP_Coop_Start_Country_south_east_asia = 0;
			this.MP_Coop_Start_Country_australia = 0;
			this.MP_Coop_Start_Country_china = 0;
			this.MP_Coop_Start_Country_india = 0;
			this.MP_Coop_Start_Country_japan = 0;
			this.MP_Coop_Start_Country_koreas = 0;
			this.MP_Coop_Start_Country_central_asia = 0;
			this.MP_Coop_Start_Country_middle_east = 0;
			this.MP_Coop_Start_Country_pakistan = 0;
			this.MP_Coop_Start_Country_afghanistan = 0;
			this.MP_Coop_Start_Country_iran = 0;
			this.MP_Coop_Start_Country_papua = 0;
			this.MP_Coop_Start_Country_central_european_states = 0;
			this.MP_Coop_Start_Country_soudi_arabia = 0;
			this.MP_Coop_Start_Country_kazakhstan = 0;
			this.MP_Coop_Start_Country_iraq = 0;
			this.MP_Coop_Start_Country_botswana = 0;
			this.MP_Coop_Start_Country_zimbabwe = 0;
			this.MP_Coop_Start_Country_angola = 0;
			this.MP_Coop_Start_Country_algeria = 0;
			// Gene counters are cleared: 55 single-player, then eleven each for versus and co-op.
			this.SP_GENE_arid_bonus = 0;
			this.SP_GENE_humid_bonus = 0;
			this.SP_GENE_rural_bonus = 0;
			this.SP_GENE_urban_bonus = 0;
			this.SP_GENE_resiliance = 0;
			this.SP_GENE_mutation_bonus = 0;
			this.SP_GENE_mutation_limit = 0;
			this.SP_GENE_genetic_mimic = 0;
			this.SP_GENE_transmission_mutation = 0;
			this.SP_GENE_ability_mutation = 0;
			this.SP_GENE_bonus_dna = 0;
			this.SP_GENE_orange_dna = 0;
			this.SP_GENE_red_dna = 0;
			this.SP_GENE_blue_dna = 0;
			this.SP_GENE_auto_pop = 0;
			this.SP_GENE_land_bonus = 0;
			this.SP_GENE_air_bonus = 0;
			this.SP_GENE_sea_bonus = 0;
			this.SP_GENE_border_breaker = 0;
			this.SP_GENE_home_advantage = 0;
			this.SP_GENE_devolver = 0;
			this.SP_GENE_static_devolve = 0;
			this.SP_GENE_static_symptoms = 0;
			this.SP_GENE_static_abilities = 0;
			this.SP_GENE_static_transmission = 0;
			this.SP_GENE_zday_dead_increase = 0;
			this.SP_GENE_less_z_decay = 0;
			this.SP_GENE_less_hot_decay = 0;
			this.SP_GENE_z_conversion = 0;
			this.SP_GENE_cheaper_aa = 0;
			this.SP_GENE_latent_catalyst = 0;
			this.SP_GENE_cortisol_sensitivity = 0;
			this.SP_GENE_atp_overdose = 0;
			this.SP_GENE_ion_deficit = 0;
			this.SP_GENE_ion_surge = 0;
			this.SP_GENE_adrenal_surge = 0;
			this.SP_GENE_leadership = 0;
			this.SP_GENE_viral_affinity = 0;
			this.SP_GENE_together_strong = 0;
			this.SP_GENE_call_of_the_wild = 0;
			this.SP_GENE_satanic_meditation = 0;
			this.SP_GENE_demonic_engineering = 0;
			this.SP_GENE_undercover_vamp = 0;
			this.SP_GENE_more_with_less = 0;
			this.SP_GENE_dna_frenzy = 0;
			this.SP_GENE_longer_life = 0;
			this.SP_GENE_spoils_of_war = 0;
			this.SP_GENE_rage_syndrome = 0;
			this.SP_GENE_blood_lust = 0;
			this.SP_GENE_feeding_frenzy = 0;
			this.SP_GENE_migration = 0;
			this.SP_GENE_gliding = 0;
			this.SP_GENE_jet_stream = 0;
			this.SP_GENE_desperation = 0;
			this.SP_GENE_hard_landing = 0;
			this.MP_VS_GENE_hydrophobe = 0;
			this.MP_VS_GENE_xerophobe = 0;
			this.MP_VS_GENE_urbophobe = 0;
			this.MP_VS_GENE_rurophobe = 0;
			this.MP_VS_GENE_peniaphobe = 0;
			this.MP_VS_GENE_plutophobe = 0;
			this.MP_VS_GENE_frigophobe = 0;
			this.MP_VS_GENE_calophobe = 0;
			this.MP_VS_GENE_benign_infection = 0;
			this.MP_VS_GENE_safe_house = 0;
			this.MP_VS_GENE_unstable_inception = 0;
			this.MP_Coop_GENE_hydrophobe = 0;
			this.MP_Coop_GENE_xerophobe = 0;
			this.MP_Coop_GENE_urbophobe = 0;
			this.MP_Coop_GENE_rurophobe = 0;
			this.MP_Coop_GENE_peniaphobe = 0;
			this.MP_Coop_GENE_plutophobe = 0;
			this.MP_Coop_GENE_frigophobe = 0;
			this.MP_Coop_GENE_calophobe = 0;
			this.MP_Coop_GENE_benign_infection = 0;
			this.MP_Coop_GENE_safe_house = 0;
			this.MP_Coop_GENE_unstable_inception = 0;
			// Disease counters are cleared: eleven single-player, then ten each for versus and
			// co-op.
			this.SP_DISEASE_BACTERIA = 0;
			this.SP_DISEASE_VIRUS = 0;
			this.SP_DISEASE_FUNGUS = 0;
			this.SP_DISEASE_PARASITE = 0;
			this.SP_DISEASE_PRION = 0;
			this.SP_DISEASE_NANO_VIRUS = 0;
			this.SP_DISEASE_BIO_WEAPON = 0;
			this.SP_DISEASE_NEURAX = 0;
			this.SP_DISEASE_NECROA = 0;
			this.SP_DISEASE_SIMIAN_FLU = 0;
			this.SP_DISEASE_VAMPIRE = 0;
			this.MP_VS_DISEASE_BACTERIA = 0;
			this.MP_VS_DISEASE_VIRUS = 0;
			this.MP_VS_DISEASE_FUNGUS = 0;
			this.MP_VS_DISEASE_PARASITE = 0;
			this.MP_VS_DISEASE_PRION = 0;
			this.MP_VS_DISEASE_NANO_VIRUS = 0;
			this.MP_VS_DISEASE_BIO_WEAPON = 0;
			this.MP_VS_DISEASE_NEURAX = 0;
			this.MP_VS_DISEASE_NECROA = 0;
			this.MP_VS_DISEASE_SIMIAN_FLU = 0;
			this.MP_Coop_DISEASE_BACTERIA = 0;
			this.MP_Coop_DISEASE_VIRUS = 0;
			this.MP_Coop_DISEASE_FUNGUS = 0;
			this.MP_Coop_DISEASE_PARASITE = 0;
			this.MP_Coop_DISEASE_PRION = 0;
			this.MP_Coop_DISEASE_NANO_VIRUS = 0;
			this.MP_Coop_DISEASE_BIO_WEAPON = 0;
			this.MP_Coop_DISEASE_NEURAX = 0;
			this.MP_Coop_DISEASE_NECROA = 0;
			this.MP_Coop_DISEASE_SIMIAN_FLU = 0;
			// Scenario counters exist only for single player, so this is the last group cleared.
			this.SP_Scenario_black_death = 0;
			this.SP_Scenario_created_equal = 0;
			this.SP_Scenario_global_warming = 0;
			this.SP_Scenario_golden_age = 0;
			this.SP_Scenario_ice_age = 0;
			this.SP_Scenario_mirror_earth = 0;
			this.SP_Scenario_pirate_plague = 0;
			this.SP_Scenario_shut_down_everything = 0;
			this.SP_Scenario_smallpox = 0;
			this.SP_Scenario_sovereign_default = 0;
			this.SP_Scenario_swine_flu = 0;
			this.SP_Scenario_volcanic_ash = 0;
			this.SP_Scenario_who_cares = 0;
			this.SP_Scenario_xenophobia = 0;
			this.SP_Scenario_artificial_organs = 0;
			this.SP_Scenario_frozen_virus = 0;
			this.SP_Scenario_nipah_virus = 0;
			this.SP_Scenario_unknown_origin = 0;
			this.SP_Scenario_christmas_spirit = 0;
			this.SP_Scenario_teleportation = 0;
		}
		
		// Runs after every assignment, so the save sees the reset values. CNetworkManager.network
		// must be non-null at this point, since it is dereferenced on every call.
		CNetworkManager.network.SaveLocalPlayerData();
	}
}
