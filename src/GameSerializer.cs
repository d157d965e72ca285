/*
 * Turns a running game into one compressed, encoded text string and rebuilds the world from it.
 * Save writes a newline-separated outer format of headed lines and sections. Each record there is
 * its own encoded block of name:value lines, made by the reflection helper SerializeBase plus
 * hand-written keys for references and collections. LoadGame unzips and splits that text, routes
 * lines by header, then rebuilds diseases, countries, local diseases, bonus icons, vehicles and
 * news in dependency order. UnserializeBase sets the generic name:value lines back onto public
 * fields and properties. References are stored as ids and looked up in the World, so its countries
 * must already exist before loading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public class GameSerializer
{
    /// <summary>
    /// The first line of a save is version: followed by this text. LoadGame refuses any save whose
    /// text after the prefix differs in any way, so changing this value makes every save written
    /// with another value unloadable.
    /// </summary>
    private const string SERIALIZE_VERSION = "0.1.1";

    /// <summary>
    /// Rebuilds state from a string made by Save. The world's existing countries and diseases are
    /// updated in place, vehicles and bonusIcons are appended to rather than cleared, and
    /// gameHistory's collections receive the history. On a version mismatch it logs and returns
    /// with both out values at 0 and nothing else touched. replay may be null, in which case any
    /// replay line is skipped. gameHistory must not be null when history lines are present.
    /// </summary>
    public static void LoadGame(string str, World w, ReplayData replay, IGame.GameHistory gameHistory, List<Gene> availableGenes, ref List<Vehicle> vehicles, ref List<BonusIcon> bonusIcons, ref DiseaseSimulator diseaseSimulator, out int previousGameTime, out int initialGameSeed)
    {
        // Reverses the last step of Save: the text is base64-decoded to bytes and then unzipped
        // back to the newline-separated outer format.
        str = CUtils.Unzip(CUtils.Base64DecodeBytes(str));
        string[] lines = str.Split('\n');

        previousGameTime = 0;
        initialGameSeed = 0;

        // lines[0] always exists because Split returns at least one element. Substring(8) skips
        // the eight characters of "version:".
        if (!lines[0].StartsWith("version:") || lines[0].Substring(8) != SERIALIZE_VERSION)
        {
            Debug.LogError("Could not load game, version does not match: " + lines[0] + " vs " + GameSerializer.SERIALIZE_VERSION);
            return;
        }

        // t records which section the following record lines belong to. The section headers
        // countries:, vehicles:, diseases:, local: and bonusicons: set it, and the other headers,
        // apart from diseaseSimulator:, clear it. Any other line is collected into the list for
        // the current t, and while t is null such lines are dropped. The number after a section
        // header is not read: a section ends only at the next recognised header.
        Type t = null;
        List<string> lineDisease = new List<string>();
        List<string> lineLocalDisease = new List<string>();
        List<string> lineCountry = new List<string>();
        List<string> lineVehicle = new List<string>();
        List<string> lineBonusIcon = new List<string>();

        // News lines are held back and parsed last, after diseases and countries exist, because
        // news items refer to countries and diseases by id.
        string newsHistory = "";
        // Saved bonus icon id counter. It is applied only after the icons have been rebuilt
        // further down.
        int bcounter = 0;

        for (int l = 0; l < lines.Length; l++)
        {
            if (lines[l].StartsWith("world:"))
            {
                t = null;
                UnserializeWorld(w, lines[l].Substring(6));
            }
            else if (lines[l].StartsWith("bonus:"))
            {
                t = null;
                // Each Substring length matches its prefix: "bonus:" is 6 characters, "gameTime:"
                // is 9, "initialGameSeed:" is 16 and "vehicle:" is 8.
                bcounter = int.Parse(lines[l].Substring(6));
            }
            else if (lines[l].StartsWith("gameTime:"))
            {
                t = null;
                previousGameTime = int.Parse(lines[l].Substring(9));
            }
            else if (lines[l].StartsWith("initialGameSeed:"))
            {
                t = null;
                initialGameSeed = int.Parse(lines[l].Substring(16));
            }
            else if (lines[l].StartsWith("vehicle:"))
            {
                t = null;
                // Restores the vehicle id counter straight away, before any saved vehicle is
                // created later in this method.
                Vehicle.ResetCounter(int.Parse(lines[l].Substring(8)));
            }
            else if (lines[l].StartsWith("replay:"))
            {
                if (replay != null)
                {
                    UnserializeReplay(replay, lines[l].Substring(7));
                }

                t = null;
            }
            else if (lines[l].StartsWith("historystats:"))
            {
                UnserializeStatsHistory(gameHistory.GameStats, lines[l].Substring(13));
                t = null;
            }
            else if (lines[l].StartsWith("historylocal:"))
            {
                UnserializeLocalStatsHistory(gameHistory.LocalGameStats, lines[l].Substring(13));
                t = null;
            }
            else if (lines[l].StartsWith("historynews:"))
            {
                newsHistory = lines[l].Substring(12);
                t = null;
            }
            else if (lines[l].StartsWith("diseaseSimulator:"))
            {
                UnserializeDiseaseSimulator(lines[l].Substring(17));
            }
            else if (lines[l].StartsWith("countries:"))
            {
                t = typeof(Country);
            }
            else if (lines[l].StartsWith("vehicles:"))
            {
                t = typeof(Vehicle);
            }
            else if (lines[l].StartsWith("diseases:"))
            {
                t = typeof(Disease);
            }
            else if (lines[l].StartsWith("local:"))
            {
                t = typeof(LocalDisease);
            }
            else if (lines[l].StartsWith("bonusicons:"))
            {
                t = typeof(BonusIcon);
            }
            else if (lines[l].StartsWith("vampire:"))
            {
                t = null;
                // vampire: is tested after the section headers but before the t checks, so at this
                // level such a line is never collected into a section list. Vampires that belong
                // to diseases live inside the encoded disease records instead.
                Vampire.ResetCounter(int.Parse(lines[l].Substring(8)));
            }
            else if (t == typeof(Country))
            {
                // Record lines are only collected here. None are parsed until the whole file has
                // been scanned, so the sections can be applied in dependency order whatever order
                // they appear in.
                lineCountry.Add(lines[l]);
            }
            else if (t == typeof(Disease))
            {
                lineDisease.Add(lines[l]);
            }
            else if (t == typeof(LocalDisease))
            {
                lineLocalDisease.Add(lines[l]);
            }
            else if (t == typeof(Vehicle))
            {
                lineVehicle.Add(lines[l]);
            }
            else if (t == typeof(BonusIcon))
            {
                lineBonusIcon.Add(lines[l]);
            }
        }

        // Diseases load first because UnserializeCountry creates a LocalDisease on every disease
        // for its country. Disease records can also add diseases that are not yet in the world.
        for (int l = 0; l < lineDisease.Count; l++)
        {
            UnserializeDisease(w, lineDisease[l], availableGenes);
        }
        for (int l = 0; l < lineCountry.Count; l++)
        {
            UnserializeCountry(w, lineCountry[l]);
        }
        // Local diseases load after countries: each one looks up the LocalDisease that
        // UnserializeCountry just created with CreateLocalDisease, then overwrites its fields.
        for (int l = 0; l < lineLocalDisease.Count; l++)
        {
            UnserializeLocalDisease(w, lineLocalDisease[l]);
        }

        // This requires at least one disease in w. The simulator handed back is the first
        // disease's simulator member as filled during disease loading. A non-null value also sets
        // the global CGameManager.usingDiseaseX flag, and a null value leaves that flag as it was.
        diseaseSimulator = w.diseases[0].simulator;
        if (diseaseSimulator != null)
        {
            CGameManager.usingDiseaseX = true;
        }

        // Bonus icons and vehicles are built after diseases and countries because their records
        // name a disease and countries by id and look them up in w.
        foreach (string line in lineBonusIcon)
        {
            BonusIcon bs = UnserializeBonusIcon(w, line);
            bonusIcons.Add(bs);
        }

        // Applied after the icons are created, so the counter ends at the saved value whatever
        // creating the icons did to it.
        BonusIcon.ResetCounter(bcounter);

        foreach (string line in lineVehicle)
        {
            Vehicle vehicle = UnserializeVehicle(w, line);
            Debug.Log("UNSERIALIZED: " + vehicle.id + " - " + vehicle.type + " sub: " + vehicle.subType);
            vehicles.Add(vehicle);
        }

        UnserializeNewsHistory(gameHistory.NewsStories, newsHistory);
    }

    /// <summary>
    /// Builds the save string read by LoadGame, one item per line: version, world, the bonus,
    /// vehicle and vampire id counters, the countries section, optional vehicles and bonusicons
    /// sections, the diseases and local sections, three history lines, an optional diseaseSimulator
    /// line, gameTime and an optional initialGameSeed. game may be null, in which case vehicles,
    /// bonus icons, the simulator and the seed are left out. world must hold at least one disease
    /// because diseases[0] is read. The whole text is zipped and base64-encoded.
    /// </summary>
    public static string Save(IGame game, World world, IGame.GameHistory history, int timeElapsed, bool networking)
    {
        Country[] countries = world.countries.ToArray();
        Disease[] diseases = world.diseases.ToArray();
        // One LocalDisease per disease-country pair, in disease-major order. With 2 diseases and 3
        // countries the 6 slots run d0/c0, d0/c1, d0/c2, d1/c0, d1/c1, d1/c2.
        LocalDisease[] localDiseases = new LocalDisease[countries.Length * diseases.Length];
        int localDiseaseCounter = 0;
        for (int d = 0; d < diseases.Length; d++)
        {
            for (int c = 0; c < countries.Length; c++)
            {
                // GetLocalDisease is asked for every pair, and each result is dereferenced when
                // the local section is written. Every disease must therefore hold a LocalDisease
                // for every country at save time.
                localDiseases[localDiseaseCounter++] = diseases[d].GetLocalDisease(countries[c]);
            }
        }

        StringBuilder sb = new StringBuilder();
        // version: must stay first, because LoadGame checks only lines[0].
        sb.Append("version:").Append(SERIALIZE_VERSION);
        sb.Append("\nworld:").Append(SerializeWorld(world, networking));
        sb.Append("\nbonus:").Append(BonusIcon.GetCounter());
        sb.Append("\nvehicle:").Append(Vehicle.GetCounter());
        sb.Append("\nvampire:").Append(Vampire.GetCounter());

        // Each record line is id:encoded. LoadGame splits at the first colon, so a country id must
        // not contain one.
        sb.Append("\ncountries:").Append(countries.Length);
        for (int c = 0; c < countries.Length; c++)
        {
            sb.Append("\n").Append(countries[c].id).Append(":").Append(SerializeCountry(countries[c], networking));
        }

        if (game != null)
        {
            // Only these horde, drone, investigation and intel vehicles are written. Every other
            // active vehicle is left out of the save and is absent after loading.
            List<Vehicle> vehiclesToSave = game.ActiveVehicles.FindAll(
                vehicle => vehicle.subType == Vehicle.EVehicleSubType.ApeHorde ||
                    vehicle.subType == Vehicle.EVehicleSubType.VampireHordeFast ||
                    vehicle.subType == Vehicle.EVehicleSubType.VampireHordeSlow ||
                    vehicle.subType == Vehicle.EVehicleSubType.ApeHordeNoColony ||
                    vehicle.type == Vehicle.EVehicleType.Drone ||
                    vehicle.subType == Vehicle.EVehicleSubType.CureInvestigate ||
                    vehicle.subType == Vehicle.EVehicleSubType.Intel ||
                    vehicle.type == Vehicle.EVehicleType.TargetingDrone);

            if (vehiclesToSave.Count > 0)
            {
                sb.Append("\nvehicles:").Append(vehiclesToSave.Count);
                foreach (Vehicle vehicle in vehiclesToSave)
                {
                    sb.Append("\n").Append(vehicle.id).Append(":").Append(SerializeVehicle(vehicle));
                }
            }
        }

        // only save vaccine bonus icons if vaccine
        if (game != null && diseases[0].isCure)
        {
            // Bonus icons use the same id:encoded record line as vehicles.
            List<BonusIcon> iconsToSave = game.ActiveBonusIcons;
            if (iconsToSave.Count > 0)
            {
                sb.Append("\nbonusicons:").Append(iconsToSave.Count);
                foreach (BonusIcon vehicle in iconsToSave)
                {
                    sb.Append("\n").Append(vehicle.id).Append(":").Append(SerializeBonusIcon(vehicle));
                }
            }
        }

        // Disease ids are written before the colon and read back with int.Parse. On load, an id
        // not found in the world creates a new disease.
        sb.Append("\ndiseases:").Append(diseases.Length);
        for (int d = 0; d < diseases.Length; d++)
        {
            sb.Append("\n").Append(diseases[d].id).Append(":").Append(SerializeDisease(diseases[d], networking));
        }

        sb.Append("\nlocal:").Append(localDiseases.Length);
        for (int l = 0; l < localDiseases.Length; l++)
        {
            // The key is diseaseId/countryId, for example 2/ABC:..., which UnserializeLocalDisease
            // splits at the first colon and then at '/'.
            sb.Append("\n").Append(localDiseases[l].disease.id).Append("/").Append(localDiseases[l].country.id).Append(":").Append(SerializeLocalDisease(localDiseases[l], networking));
        }

        // Each history block is itself encoded, so its own newlines do not split this outer line.
        sb.Append("\nhistorystats:").Append(SerializeStatsHistory(history.GameStats));
        sb.Append("\nhistorynews:").Append(SerializeNewsHistory(history.NewsStories));
        sb.Append("\nhistorylocal:").Append(SerializeLocalStatsHistory(history.LocalGameStats));

        // Like the earlier blocks, the ones below read game only when it is set.
        if (game != null && game.diseaseSimulator != null)
        {
            sb.Append("\ndiseaseSimulator:").Append(SerializeDiseaseSimulator(game.diseaseSimulator));
        }

        // gameTime is written whether or not game is set. LoadGame leaves previousGameTime at 0 if
        // the line is missing.
        sb.Append("\ngameTime:").Append(timeElapsed);
        if (game != null)
        {
            sb.Append("\ninitialGameSeed:").Append(game.initialGameSeed);
        }

        return CUtils.Base64Encode(CUtils.Zip(sb.ToString()));
    }

    /// <summary>
    /// Encodes a bonus icon as its base members, then disease_id and country_id when those
    /// references are set, then both positions unconditionally. UnserializeBonusIcon reverses it
    /// key by key.
    /// </summary>
    private static string SerializeBonusIcon(BonusIcon bonus)
    {
        var sb = SerializeBase(bonus);

        if (bonus.disease != null)
        {
            sb.Append("disease_id:");
            sb.Append(bonus.disease.id);
            sb.Append("\n");
        }

        if (bonus.country != null)
        {
            sb.Append("country_id:");
            sb.Append(bonus.country.id);
            sb.Append("\n");
        }

        sb.Append("current_position:");
        sb.Append(CUtils.SerializeVector3(bonus.position));
        sb.Append("\n");

        sb.Append("spawn_position:");
        sb.Append(CUtils.SerializeVector3(bonus.spawnPosition));
        sb.Append("\n");

        return CUtils.Base64Encode(sb.ToString());
    }

    /// <summary>
    /// Encodes a vehicle as its base members followed by hand-written keys: references become
    /// disease or country ids, positions go through CUtils.SerializeVector3, and per-disease arrays
    /// become comma lists. Reference keys are omitted when null, so on load those members keep
    /// whatever Vehicle.Create gave them.
    /// </summary>
    private static string SerializeVehicle(Vehicle vehicle)
    {
        var sb = SerializeBase(vehicle);

        if (vehicle.actingDisease != null)
        {
            sb.Append("disease_acting_id:");
            sb.Append(vehicle.actingDisease.id);
            sb.Append("\n");
        }

        if (vehicle.source != null)
        {
            sb.Append("source_country_id:");
            sb.Append(vehicle.source.id);
            sb.Append("\n");
        }

        if (vehicle.destination != null)
        {
            sb.Append("destination_country_id:");
            sb.Append(vehicle.destination.id);
            sb.Append("\n");
        }

        if (vehicle.currentCountry != null)
        {
            sb.Append("current_country_id:");
            sb.Append(vehicle.currentCountry.id);
            sb.Append("\n");
        }

        if (vehicle.lastHordeCountry != null)
        {
            sb.Append("last_horde_country_id:");
            sb.Append(vehicle.lastHordeCountry.id);
            sb.Append("\n");
        }

        if (vehicle.sourcePosition != null)
        {
            sb.Append("source_position:");
            sb.Append(CUtils.SerializeVector3(vehicle.sourcePosition));
            sb.Append("\n");
        }

        if (vehicle.destinationPosition != null)
        {
            sb.Append("destination_position:");
            sb.Append(CUtils.SerializeVector3(vehicle.destinationPosition));
            sb.Append("\n");
        }

        sb.Append("current_position:");
        sb.Append(CUtils.SerializeVector3(vehicle.currentPosition));
        sb.Append("\n");

        // Each of these arrays holds one entry per disease index. A null or empty array writes no
        // line at all.
        if (vehicle.infected != null && vehicle.infected.Length > 0)
        {
            sb.Append("infected:");
            for (int i = 0; i < vehicle.infected.Length; i++)
            {
                sb.Append(vehicle.infected[i]);
                if (i < vehicle.infected.Length - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append("\n");
        }

        if (vehicle.zombies != null && vehicle.zombies.Length > 0)
        {
            sb.Append("zombies:");
            for (int i = 0; i < vehicle.zombies.Length; i++)
            {
                sb.Append(vehicle.zombies[i]);
                if (i < vehicle.zombies.Length - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append("\n");
        }

        if (vehicle.apes != null && vehicle.apes.Length > 0)
        {
            sb.Append("apes:");
            for (int i = 0; i < vehicle.apes.Length; i++)
            {
                // Each per-disease ape entry is count/enteringDead/hordeRatio/stashed, with the
                // floats in invariant culture, for example 120/0.5/0.25/30. The three companion
                // arrays must be at least as long as apes.
                sb.Append(vehicle.apes[i]).Append('/').Append(vehicle.apesEnteringDead[i].ToString(CultureInfo.InvariantCulture)).Append('/').Append(vehicle.apesHordeRatio[i].ToString(CultureInfo.InvariantCulture)).Append('/').Append(vehicle.apesStashed[i]);
                if (i < vehicle.apes.Length - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append("\n");
        }

        return CUtils.Base64Encode(sb.ToString());
    }

    /// <summary>
    /// Rebuilds a bonus icon from an id:encoded record. Base members go through UnserializeBase
    /// first, then the reference and position keys are applied. A disease or country id not found
    /// in world is logged and that member is left unset.
    /// </summary>
    private static BonusIcon UnserializeBonusIcon(World world, string encodedString)
    {
        BonusIcon bonusIcon = new BonusIcon();

        // Everything before the first colon is the record id written by Save. Only the encoded
        // part after it is read.
        int firstColon = encodedString.IndexOf(':');
        string encoded = CUtils.Base64Decode(encodedString.Substring(firstColon + 1));

        UnserializeBase(bonusIcon, encoded);

        // The decoded text is split again so the hand-written keys can be found. Lines meant for
        // UnserializeBase match none of these prefixes and are passed over.
        string[] lines = encoded.Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line.StartsWith("disease_id:"))
            {
                // Prefix lengths: "disease_id:" and "country_id:" are 11 characters,
                // "current_position:" is 17 and "spawn_position:" is 15.
                int diseaseID = int.Parse(line.Substring(11));
                Disease bonusDisease = world.diseases.Find(disease => disease.id == diseaseID);
                if (bonusDisease != null)
                {
                    bonusIcon.disease = bonusDisease;
                }
                else
                {
                    Debug.LogError("Could not find disease for bonus icon during deserialization");
                }
            }
            else if (line.StartsWith("country_id:"))
            {
                string countryID = line.Substring(11);
                Country bonusCountry = world.countries.Find(country => country.id.Equals(countryID));
                if (bonusCountry != null)
                {
                    bonusIcon.country = bonusCountry;
                }
                else
                {
                    Debug.LogError("Could not find country for bonus icon during deserialization");
                }
            }
            else if (line.StartsWith("current_position:"))
            {
                Vector3 currentPosition = CUtils.UnserializeVector3(line.Substring(17));
                bonusIcon.position = currentPosition;
            }
            else if (line.StartsWith("spawn_position:"))
            {
                Vector3 currentPosition = CUtils.UnserializeVector3(line.Substring(15));
                bonusIcon.spawnPosition = currentPosition;
            }
        }

        return bonusIcon;
    }

    /// <summary>
    /// Rebuilds a vehicle from an id:encoded record produced by SerializeVehicle. It starts from
    /// Vehicle.Create, applies the base members, then the hand-written keys. A disease or country
    /// id that cannot be found is logged and leaves that member unset.
    /// </summary>
    private static Vehicle UnserializeVehicle(World world, string encodedString)
    {
        Vehicle vehicle = Vehicle.Create();

        int firstColon = encodedString.IndexOf(':');
        string encoded = CUtils.Base64Decode(encodedString.Substring(firstColon + 1));

        UnserializeBase(vehicle, encoded);

        string[] lines = encoded.Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line.StartsWith("disease_acting_id:"))
            {
                int actingDiseaseID = int.Parse(line.Substring(18));
                Disease actingDisease = world.diseases.Find(disease => disease.id == actingDiseaseID);
                if (actingDisease != null)
                {
                    vehicle.actingDisease = actingDisease;
                }
                else
                {
                    Debug.LogError("Could not find acting disease for vehicle during deserialization");
                }
            }
            else if (line.StartsWith("source_country_id:"))
            {
                string sourceCountryID = line.Substring(18);
                Country sourceCountry = world.countries.Find(country => country.id.Equals(sourceCountryID));
                if (sourceCountry != null)
                {
                    vehicle.source = sourceCountry;
                }
                else
                {
                    Debug.LogError("Could not find source country for vehicle during deserialization");
                }
            }
            else if (line.StartsWith("current_country_id:"))
            {
                string currentCountryID = line.Substring(19);
                Country currentCountry = world.countries.Find(country => country.id.Equals(currentCountryID));
                if (currentCountry != null)
                {
                    vehicle.currentCountry = currentCountry;
                }
                else
                {
                    Debug.LogError("Could not find current country for vehicle during deserialization");
                }
            }
            else if (line.StartsWith("destination_country_id:"))
            {
                string destinationCountryID = line.Substring(23);
                Country destinationCountry = world.countries.Find(country => country.id.Equals(destinationCountryID));
                if (destinationCountry != null)
                {
                    vehicle.destination = destinationCountry;
                }
                else
                {
                    Debug.LogError("Could not find destination country for vehicle during deserialization");
                }
            }
            else if (line.StartsWith("last_horde_country_id:"))
            {
                string lastHordeCountryID = line.Substring(22);
                Country lastHordeCountry = world.countries.Find(country => country.id.Equals(lastHordeCountryID));
                if (lastHordeCountry != null)
                {
                    vehicle.lastHordeCountry = lastHordeCountry;
                }
                else
                {
                    Debug.LogError("Could not find last horde country for vehicle during deserialization for : " + lastHordeCountryID);
                }
            }
            else if (line.StartsWith("source_position:"))
            {
                Vector3? sourcePosition = CUtils.UnserializeNullableVector3(line.Substring(16));
                vehicle.sourcePosition = sourcePosition;
            }
            else if (line.StartsWith("destination_position:"))
            {
                Vector3? destinationPosition = CUtils.UnserializeNullableVector3(line.Substring(21));
                vehicle.destinationPosition = destinationPosition;
            }
            else if (line.StartsWith("current_position:"))
            {
                Vector3? currentPosition = CUtils.UnserializeNullableVector3(line.Substring(17));
                vehicle.currentPosition = currentPosition;
                // current_position is written after source_position, so this overwrite leaves the
                // loaded vehicle's sourcePosition equal to its current position rather than the
                // saved source.
                vehicle.sourcePosition = currentPosition;
            }
            else if (line.StartsWith("infected:"))
            {
                // The array length comes from the world's current disease count, not from the
                // saved list. The saved list must have at least that many entries, and any beyond
                // it are ignored.
                string[] infectedStrs = line.Substring(9).Split(new char[] { ',' });
                vehicle.infected = new int[world.diseases.Count];
                for (int infIndex = 0; infIndex < vehicle.infected.Length; infIndex++)
                {
                    vehicle.infected[infIndex] = int.Parse(infectedStrs[infIndex]);
                }
            }
            else if (line.StartsWith("zombies:"))
            {
                string[] zombieStrs = line.Substring(8).Split(new char[] { ',' });
                vehicle.zombies = new int[world.diseases.Count];
                for (int zombieIndex = 0; zombieIndex < vehicle.zombies.Length; zombieIndex++)
                {
                    vehicle.zombies[zombieIndex] = int.Parse(zombieStrs[zombieIndex]);
                }
            }
            else if (line.StartsWith("apes:"))
            {
                string[] apesStrs = line.Substring(5).Split(new char[] { ',' });
                vehicle.apes = new long[world.diseases.Count];
                vehicle.apesEnteringDead = new float[world.diseases.Count];
                vehicle.apesHordeRatio = new float[world.diseases.Count];
                vehicle.apesStashed = new long[world.diseases.Count];
                for (int apeIndex = 0; apeIndex < vehicle.apes.Length; apeIndex++)
                {
                    string[] parts = apesStrs[apeIndex].Split('/');

                    // Four parts is the count/enteringDead/hordeRatio/stashed form. A bare number
                    // is also accepted: "120" gives apes 120, hordeRatio 1.0, stashed 120 and
                    // enteringDead 0.
                    if (parts.Length == 4)
                    {
                        vehicle.apes[apeIndex] = long.Parse(parts[0]);
                        vehicle.apesEnteringDead[apeIndex] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                        vehicle.apesHordeRatio[apeIndex] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                        vehicle.apesStashed[apeIndex] = long.Parse(parts[3]);
                    }
                    else
                    {
                        vehicle.apes[apeIndex] = long.Parse(apesStrs[apeIndex]);
                        vehicle.apesHordeRatio[apeIndex] = 1.0f;
                        vehicle.apesStashed[apeIndex] = vehicle.apes[apeIndex];
                        vehicle.apesEnteringDead[apeIndex] = 0.0f;
                    }
                }
            }
            else
            {
                // The remaining lines are mostly base members, already applied by UnserializeBase.
                // Here they are only checked against Vehicle's public field names: unknown names
                // are logged and empty lines are ignored.
                FieldInfo[] vehicleFields = typeof(Vehicle).GetFields();

                bool fieldFound = false;
                int colon = line.IndexOf(":");
                if (colon != -1)
                {
                    string fieldName = line.Substring(0, colon);
                    foreach (FieldInfo fieldInfo in vehicleFields)
                    {
                        string name = fieldInfo.Name;
                        if (fieldName.Equals(name))
                        {
                            fieldFound = true;
                            break;
                        }
                    }

                    if (!fieldFound)
                    {
                        Debug.LogError("Trying to deserialize unknown field :" + fieldName);
                    }
                }
                else if (!String.IsNullOrEmpty(line))
                {
                    Debug.LogError("Trying to deserialize unknown line :" + line);
                }
            }
        }
        return vehicle;
    }

    /// <summary>
    /// Encodes world state: the base members, then fired events, the disease turn, the global game
    /// type, transfer pipes and seen dynamic news, each on its own line.
    /// </summary>
    private static string SerializeWorld(World w, bool forNetworking)
    {
        StringBuilder sb = SerializeBase(w);

        // serialise the events fired
        sb.Append("events:");
        // The events format is disease;key,value;key,value;| for each disease. For example, a
        // disease A with {3:7, 5:9} gives A;3,7;5,9;|.
        foreach (var pair in w.firedEvents)
        {
            sb.Append(pair.Key).Append(";");

            foreach (KeyValuePair<int, int> pair2 in pair.Value)
            {
                sb.Append(pair2.Key).Append(",").Append(pair2.Value).Append(";");
            }
            sb.Append("|");
        }
        sb.Append("\n");

        sb.Append("diseaseTurn:").Append(w.DiseaseTurn.ToString());
        sb.Append("\n");
        // gameType is a static on CGameManager, not world data, so loading a world also changes
        // the global game type.
        sb.Append("gameType:").Append(CGameManager.gameType.ToString());
        sb.Append("\n");

        sb.Append("pipes:");
        foreach (var item in w.countryTransferPipes)
        {
            // Each pipe is key/value. The double is written in invariant culture so that the
            // loader's invariant Double.Parse reads it back.
            sb.Append(item.Key).Append("/").Append(Convert.ToString(item.Value.val, CultureInfo.InvariantCulture)).Append(",");
        }
        sb.Append("\n");

        // Each seen id is followed by a comma, so the list ends in one.
        sb.Append("dynamicNewsSeen:");
        foreach (var item in w.dynamicNewsSeen)
        {
            sb.Append(item).Append(",");
        }
        sb.Append("\n");

        Debug.Log("gameType: " + CGameManager.gameType);

        return CUtils.Base64Encode(sb.ToString());
    }

    /// <summary>
    /// Reverses SerializeWorld onto an existing world. Fired events and pipes are merged into the
    /// current dictionaries, overwriting existing keys and keeping the others. Seen news ids are
    /// appended and the static game type is replaced. Finally, every dynamic news item whose id is
    /// in the seen list is removed.
    /// </summary>
    private static void UnserializeWorld(World w, string encoded)
    {
        string serialisedStr = CUtils.Base64Decode(encoded);
        UnserializeBase(w, serialisedStr);
        string[] lines = serialisedStr.Split(new char[] { '\n' });
        for (int l = 0; l < lines.Length; l++)
        {
            if (lines[l].StartsWith("events:"))
            {
                string[] events = lines[l].Substring(7).Split(new char[] { '|' });

                foreach (string ev in events)
                {
                    if (!String.IsNullOrEmpty(ev))
                    {
                        // The disease key is everything before the first ';'. The rest splits into
                        // key,value pairs, and the empty piece left by the trailing ';' is
                        // skipped.
                        int index = ev.IndexOf(';');
                        string disease = ev.Substring(0, index);
                        if (!w.firedEvents.ContainsKey(disease))
                        {
                            w.firedEvents[disease] = new Dictionary<int, int>();
                        }
                        string[] pairs = ev.Substring(index + 1).Split(';');
                        foreach (string pair in pairs)
                        {
                            if (!String.IsNullOrEmpty(pair))
                            {
                                string[] pairparts = pair.Split(',');
                                w.firedEvents[disease][int.Parse(pairparts[0])] = int.Parse(pairparts[1]);
                            }
                        }
                    }
                }
            }

            if (lines[l].StartsWith("diseaseTurn:"))
            {
                w.DiseaseTurn = int.Parse(lines[l].Substring(12));
            }

            if (lines[l].StartsWith("gameType:"))
            {
                // Enum.Parse is called with ignoreCase true, so the name read back does not have
                // to match case.
                CGameManager.gameType = (IGame.GameType)Enum.Parse(typeof(IGame.GameType), lines[l].Substring(9), true);
            }

            if (lines[l].StartsWith("pipes:"))
            {
                string[] pipes = lines[l].Substring(6).Split(new char[] { ',' });
                for (int i = 0; i < pipes.Length; i++)
                {
                    if (!String.IsNullOrEmpty(pipes[i]))
                    {
                        string[] str = pipes[i].Split('/');
                        Country.PopulationPipe pipe = new Country.PopulationPipe();
                        // A fresh PopulationPipe is set from the saved double and stored under its
                        // int key, replacing any pipe already there.
                        pipe.Set(Double.Parse(str[1], CultureInfo.InvariantCulture));
                        w.countryTransferPipes[int.Parse(str[0])] = pipe;
                    }
                }
            }

            if (lines[l].StartsWith("dynamicNewsSeen:"))
            {
                string[] seenItems = lines[l].Substring("dynamicNewsSeen:".Length).Split(new char[] { ',' });
                // The trailing comma leaves an empty last piece, and that piece is added to the
                // list too.
                w.dynamicNewsSeen.AddRange(seenItems);
            }
        }

        for (int i = 0; i < w.dynamicNewsSeen.Count; i++)
        {
            Debug.Log("SAW: " + w.dynamicNewsSeen[i]);
        }

        w.dynamicNews.RemoveAll(a => w.dynamicNewsSeen.Contains(a.id));
    }

    /// <summary>
    /// Encodes a disease: base members, then hand-written keys for evolution points, evolved and
    /// locked techs, genes, tech history, country references by id, optional shuffle and cost maps,
    /// unlocked abilities, vampires and lockdown history. Lists end in a trailing comma and maps
    /// are key=value pairs. Keys written with a leading newline produce extra blank lines, which
    /// the loader skips.
    /// </summary>
    private static string SerializeDisease(Disease d, bool forNetworking)
    {
        StringBuilder sb = SerializeBase(d);
        // evoPoints gets its own extra encoding layer. It is read back with TryParse, which leaves
        // 0 on a bad value.
        sb.Append("evoPoints:").Append(CUtils.Base64Encode(d.evoPoints.ToString())).Append("\n");
        sb.Append("tech:");
        foreach (string str in d.techEvolved)
        {
            sb.Append(str).Append(",");
        }
        sb.Append("\n");

        // Stores the ids of techs that are currently event-locked or padlocked. On load they
        // become the disease's initial lock lists rather than being set on the technologies
        // directly.
        sb.Append("techeventlock:");
        foreach (Technology t in d.technologies)
        {
            if (t.eventLocked)
            {
                sb.Append(t.id).Append(",");
            }
        }
        sb.Append("\n");

        sb.Append("techpadlock:");
        foreach (Technology t in d.technologies)
        {
            if (t.padlocked)
            {
                sb.Append(t.id).Append(",");
            }
        }
        sb.Append("\n");

        sb.Append("genes:");
        if (d.genes != null)
        {
            for (int i = 0; i < d.genes.Count; i++)
            {
                sb.Append(d.genes[i].id);
                if (i < d.genes.Count - 1)
                {
                    sb.Append(",");
                }
            }
        }
        sb.Append("\n");


        sb.Append("\ntechhistory:");
        foreach (History h in d.history)
        {
            TechHistory th = h as TechHistory;
            if (th != null)
            {
                // Each entry is turn@techId, for example 12@abc. Only history items that are
                // TechHistory are written.
                sb.Append(th.turn).Append("@").Append(th.id).Append(",");
            }
        }

        // nexus is written unconditionally, so d.nexus must not be null here.
        sb.Append("\nnexus:").Append(d.nexus.id);

        if (d.secondNexus != null)
        {
            sb.Append("\nsecondNexus:").Append(d.secondNexus.id);
        }

        if (d.superCureCountry != null)
        {
            sb.Append("\nsuperCure:").Append(d.superCureCountry.id);
        }

        if (d.hqCountry != null)
        {
            sb.Append("\nhq:").Append(d.hqCountry.id);
        }

        if (d.teamTravelTarget != null)
        {
            sb.Append("\nttt:").Append(d.teamTravelTarget.id);
        }

        if (d.drillZeroCountry != null)
        {
            sb.Append("\ndzc:").Append(d.drillZeroCountry.id);
        }

        // Tech grid and start positions are saved only while a shuffle cheat is active. On load
        // they become shuffleMap and shuffleStartMap.
        if (d.HasCheat(Disease.ECheatType.SHUFFLE) || d.HasCheat(Disease.ECheatType.CURE_SHUFFLE))
        {
            sb.Append("\ntechposition:");
            foreach (Technology t in d.technologies)
            {
                sb.Append(t.id).Append("=").Append(t.gridPosition).Append(",");
            }
            sb.Append("\ntechstart:");
            foreach (Technology t in d.technologies)
            {
                sb.Append(t.id).Append("=").Append(t.startPoint).Append(",");
            }
        }

        if (d.aaCostMultipliers != null)
        {
            sb.Append("\naacosts:");
            foreach (var entry in d.aaCostMultipliers)
            {
                sb.Append(entry.Key).Append("=").Append(entry.Value.ToString(CultureInfo.InvariantCulture)).Append(",");
            }
        }

        if (d.aaCostAdditional != null)
        {
            sb.Append("\naacostsadditional:");
            foreach (var entry in d.aaCostAdditional)
            {
                sb.Append(entry.Key).Append("=").Append(entry.Value).Append(",");
            }
        }

        sb.Append("\n");
        // Each active ability gets its own aaunlock: line ending in a comma.
        foreach (string act in d.activeAbilities)
        {
            sb.Append("\naaunlock:");
            sb.Append(act).Append(",");
        }

        if (d.techCostPaid != null)
        {
            sb.Append("\ntechcostpaid:");
            foreach (var entry in d.techCostPaid)
            {
                sb.Append(entry.Key).Append("=").Append(entry.Value).Append(",");
            }
        }

        if (d.techCostMod != null)
        {
            sb.Append("\ntechcostmod:");
            foreach (var entry in d.techCostMod)
            {
                sb.Append(entry.Key).Append("=").Append(entry.Value).Append(",");
            }
        }

        // Every vampire becomes a vampire: line holding a nested encoded record from
        // SerializeVampire.
        foreach (Vampire vampire in d.vampires)
        {
            sb.Append("\nvampire:");
            sb.Append(SerializeVampire(vampire));
        }

        sb.Append("\n");
        foreach (LockdownHistory lh in d.historyLockdown)
        {
            // Lockdown entries use LockdownHistory's own Serialize format and are read back with
            // LockdownHistory.Deserialize.
            sb.Append("\nhistoryLockdown:").Append(lh.Serialize());
        }

        sb.Append("\n");
        return CUtils.Base64Encode(sb.ToString());
    }

    /// <summary>
    /// Applies one id:encoded disease record. The id before the first colon picks an existing
    /// disease in w; if none matches, a new disease is created, added and given that id. Vampires
    /// and lockdown history are cleared first because they are rebuilt by appending, and loading
    /// twice would otherwise duplicate them. Other lists such as techEvolved and history are
    /// appended to without clearing.
    /// </summary>
    private static void UnserializeDisease(World w, string encoded, List<Gene> availableGenes)
    {
        int firstColon = encoded.IndexOf(':');
        int diseaseID = int.Parse(encoded.Substring(0, firstColon));
        Disease d = w.diseases.Find(a => a.id == diseaseID);

        if (d == null)
        {
            d = w.CreateDisease();
            w.AddDisease(d);
            d.id = diseaseID;
        }

        d.vampires.Clear();
        d.historyLockdown.Clear();

        string encodedStr = CUtils.Base64Decode(encoded.Substring(firstColon + 1));

        UnserializeBase(d, encodedStr);
        string[] lines = encodedStr.Split(new char[] { '\n' });
        for (int l = 0; l < lines.Length; l++)
        {
            string line = lines[l];

            if (line.StartsWith("evoPoints:"))
            {
                int points = 0;
                Int32.TryParse(CUtils.Base64Decode(line.Substring(10)), out points);
                d.evoPoints = points;
            }
            else if (line.StartsWith("tech:"))
            {
                string[] techs = line.Substring(5).Split(new char[] { ',' });
                foreach (string tech in techs)
                {
                    if (!String.IsNullOrEmpty(tech))
                    {
                        d.techEvolved.Add(tech);
                    }
                }
            }
            else if (line.StartsWith("techeventlock:"))
            {
                // Seeing this line sets the has-flag even when the list is empty, and it replaces
                // any previous lock list.
                d.hasInitialTechLock = true;
                d.initialTechLock.Clear();
                string[] assTypes = line.Substring(14).Split(new char[] { ',' });
                foreach (string ass1 in assTypes)
                {
                    if (!String.IsNullOrEmpty(ass1))
                    {
                        d.initialTechLock.Add(ass1);
                    }
                }
            }
            else if (line.StartsWith("techpadlock:"))
            {
                d.hasInitialTechPadlock = true;
                d.initialTechPadlock.Clear();
                string[] assTypes = line.Substring(12).Split(new char[] { ',' });
                foreach (string ass1 in assTypes)
                {
                    if (!String.IsNullOrEmpty(ass1))
                    {
                        d.initialTechPadlock.Add(ass1);
                    }
                }
            }
            else if (line.StartsWith("genes:"))
            {
                // An empty genes value gives an empty list. Otherwise the ids are matched against
                // availableGenes, and ids with no match are dropped, so the list can come back
                // shorter than it was saved.
                if (string.IsNullOrEmpty(line.Substring(6)))
                {
                    d.genes = new List<Gene>();
                }
                else
                {
                    string[] geneIDs = line.Substring(6).Split(new char[] { ',' });

                    List<Gene> genes = new List<Gene>();

                    for (int i = 0; i < geneIDs.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(geneIDs[i]))
                        {
                            Gene g = availableGenes.Find(a => a.id == geneIDs[i]);
                            if (g != null)
                            {
                                genes.Add(g);
                            }
                        }
                    }

                    d.genes = genes;
                }
            }
            else if (line.StartsWith("techhistory:"))
            {
                string[] dates = line.Substring(12).Split(new char[] { ',' });
                for (int i = 0; i < dates.Length; i++)
                {
                    string date = dates[i];

                    if (!String.IsNullOrEmpty(date))
                    {
                        string[] parts = date.Split(new char[] { '@' });
                        // i is the position in the split list, counting skipped empty pieces, and
                        // is passed to the TechHistory constructor.
                        d.history.Add(new TechHistory(parts[1], true, Int32.Parse(parts[0]), i, null));
                    }

                }
            }
            else if (line.StartsWith("nexus:"))
            {
                // Country references are matched by id. The nexus and super-cure countries are
                // also linked back to this disease, and the nexus joins w.nexusCountries. A
                // missing country is logged and the member stays unset.
                Country nexus = w.countries.Find(a => a.id == line.Substring(6));
                if (nexus != null)
                {
                    w.nexusCountries.Add(nexus);
                    d.nexus = nexus;
                    d.nexus.diseaseNexus = d;
                }
                else
                {
                    Debug.LogError("Could not find country for nexus for : " + d.name + " - " + line.Substring(6) + " (" + line + ")");
                }
            }
            else if (line.StartsWith("hq:"))
            {
                Country hq = w.countries.Find(a => a.id == line.Substring(3));
                if (hq != null)
                {
                    d.hqCountry = hq;
                }
                else
                {
                    Debug.LogError("Could not find country for HQ for : " + d.name + " - " + line.Substring(3) + " (" + line + ")");
                }
            }
            else if (line.StartsWith("ttt:"))
            {
                Country ttt = w.countries.Find(a => a.id == line.Substring(4));
                if (ttt != null)
                {
                    d.teamTravelTarget = ttt;
                }
                else
                {
                    Debug.LogError("Could not find country for team travel target for : " + d.name + " - " + line.Substring(4) + " (" + line + ")");
                }
            }
            else if (line.StartsWith("dzc:"))
            {
                Country dzc = w.countries.Find(a => a.id == line.Substring(4));
                if (dzc != null)
                {
                    d.drillZeroCountry = dzc;
                }
                else
                {
                    Debug.LogError("Could not find country for drill zero country for : " + d.name + " - " + line.Substring(4) + " (" + line + ")");
                }
            }
            else if (line.StartsWith("secondNexus:"))
            {
                Country secondNexus = w.countries.Find(a => a.id == line.Substring(12));
                if (secondNexus != null)
                {
                    d.secondNexus = secondNexus;
                }
                else
                {
                    Debug.LogError("Could not find country for secondNexus for : " + d.name + " - " + line.Substring(12) + " (" + line + ")");
                }
            }
            else if (line.StartsWith("superCure:"))
            {
                Country superCure = w.countries.Find(a => a.id == line.Substring(10));
                if (superCure != null)
                {
                    d.superCureCountry = superCure;
                    d.superCureCountry.diseaseSuperCure = d;
                }
                else
                {
                    Debug.LogError("Could not find country for super cure for : " + d.name + " - " + line.Substring(10) + " (" + line + ")");
                }
            }
            else if (line.StartsWith("techposition:"))
            {
                string[] positions = line.Substring(13).Split(new char[] { ',' });
                IDictionary<string, int> map = new Dictionary<string, int>();
                for (int i = 0; i < positions.Length; i++)
                {
                    string pos = positions[i];
                    if (!string.IsNullOrEmpty(pos))
                    {
                        string[] parts = pos.Split(new char[] { '=' });
                        // Each piece is id=number, so techposition:a=3,b=7, gives {a:3, b:7}. The
                        // new map replaces the disease's previous one.
                        map[parts[0]] = int.Parse(parts[1]);
                    }
                }
                d.shuffleMap = map;
            }
            else if (line.StartsWith("techstart:"))
            {
                string[] positions = line.Substring(10).Split(new char[] { ',' });
                IDictionary<string, int> map = new Dictionary<string, int>();
                for (int i = 0; i < positions.Length; i++)
                {
                    string pos = positions[i];
                    if (!string.IsNullOrEmpty(pos))
                    {
                        string[] parts = pos.Split(new char[] { '=' });
                        map[parts[0]] = int.Parse(parts[1]);
                    }
                }
                d.shuffleStartMap = map;
            }
            else if (line.StartsWith("aacosts:"))
            {
                string[] positions = line.Substring(8).Split(new char[] { ',' });
                IDictionary<EAbilityType, float> map = new Dictionary<EAbilityType, float>();
                for (int i = 0; i < positions.Length; i++)
                {
                    string pos = positions[i];
                    if (!string.IsNullOrEmpty(pos))
                    {
                        string[] parts = pos.Split(new char[] { '=' });
                        // Keys are EAbilityType names as written by the enum's ToString. The
                        // multiplier is parsed in invariant culture to match how it was written.
                        map[(EAbilityType)Enum.Parse(typeof(EAbilityType), parts[0])] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                }
                d.aaCostMultipliers = map;
            }
            else if (line.StartsWith("aacostsadditional:"))
            {
                string[] positions = line.Substring(18).Split(new char[] { ',' });
                IDictionary<EAbilityType, int> map = new Dictionary<EAbilityType, int>();
                for (int i = 0; i < positions.Length; i++)
                {
                    string pos = positions[i];
                    if (!string.IsNullOrEmpty(pos))
                    {
                        string[] parts = pos.Split(new char[] { '=' });
                        map[(EAbilityType)Enum.Parse(typeof(EAbilityType), parts[0])] = int.Parse(parts[1]);
                    }
                }
                d.aaCostAdditional = map;
            }
            else if (line.StartsWith("techcostpaid:"))
            {
                string[] positions = line.Substring(13).Split(new char[] { ',' });
                IDictionary<string, int> map = new Dictionary<string, int>();
                for (int i = 0; i < positions.Length; i++)
                {
                    string pos = positions[i];
                    if (!string.IsNullOrEmpty(pos))
                    {
                        string[] parts = pos.Split(new char[] { '=' });
                        map[parts[0]] = int.Parse(parts[1]);
                    }
                }
                d.techCostPaid = map;
            }
            else if (line.StartsWith("techcostmod:"))
            {
                string[] positions = line.Substring(12).Split(new char[] { ',' });
                IDictionary<string, int> map = new Dictionary<string, int>();
                for (int i = 0; i < positions.Length; i++)
                {
                    string pos = positions[i];
                    if (!string.IsNullOrEmpty(pos))
                    {
                        string[] parts = pos.Split(new char[] { '=' });
                        map[parts[0]] = int.Parse(parts[1]);
                    }
                }
                d.techCostMod = map;
            }
            else if (line.StartsWith("aaunlock:"))
            {
                string[] aasUnlocked = line.Substring(9).Split(new char[] { ',' });
                for (int i = 0; i < aasUnlocked.Length; i++)
                {
                    // Every comma-separated piece of the line is passed to SetAbilityActive.
                    d.SetAbilityActive(aasUnlocked[i]);
                }
            }
            else if (line.StartsWith("vampire:"))
            {
                // Vampires are rebuilt through UnserializeVampire, which looks up their disease
                // and country in w.
                Vampire vamp = UnserializeVampire(w, line.Substring(8));
                d.vampires.Add(vamp);
            }
            else if (line.StartsWith("historyLockdown:"))
            {
                d.historyLockdown.Add(LockdownHistory.Deserialize(line.Substring(16), w));
            }
        }
    }

    /// <summary>
    /// Rebuilds a vampire from the nested record written by SerializeVampire: base members first,
    /// then the d: disease id, c: country id and p: position. Unknown ids are logged and leave that
    /// member unset.
    /// </summary>
    private static Vampire UnserializeVampire(World world, string encodedString)
    {
        Vampire vampire = Vampire.Create();

        string encoded = CUtils.Base64Decode(encodedString);

        UnserializeBase(vampire, encoded);

        string[] lines = encoded.Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line.StartsWith("d:"))
            {
                int actingDiseaseID = int.Parse(line.Substring(2));
                Disease actingDisease = world.diseases.Find(disease => disease.id == actingDiseaseID);
                if (actingDisease != null)
                {
                    vampire.actingDisease = actingDisease;
                }
                else
                {
                    Debug.LogError("Could not find acting disease for vampire during deserialization");
                }
            }
            else if (line.StartsWith("c:"))
            {
                string countryID = line.Substring(2);
                Country currentCountry = world.countries.Find(c => c.id.Equals(countryID));
                if (currentCountry != null)
                {
                    vampire.currentCountry = currentCountry;
                }
                else
                {
                    Debug.LogError("Could not find country for vamp during deserialization for : " + countryID);
                }
            }
            else if (line.StartsWith("p:"))
            {
                Vector3? currentPosition = CUtils.UnserializeNullableVector3(line.Substring(2));
                vampire.currentPosition = currentPosition;
            }
        }
        return vampire;
    }

    /// <summary>
    /// The short keys c:, p: and d: mark country, position and acting disease, and each is written
    /// only when set.
    /// </summary>
    private static string SerializeVampire(Vampire vamp)
    {
        StringBuilder sb = SerializeBase(vamp);

        if (vamp.currentCountry != null)
        {
            sb.Append("c:");
            sb.Append(vamp.currentCountry.id);
            sb.Append("\n");
        }

        if (vamp.currentPosition != null)
        {
            sb.Append("p:");
            sb.Append(CUtils.SerializeVector3(vamp.currentPosition));
            sb.Append("\n");
        }

        if (vamp.actingDisease != null)
        {
            sb.Append("d:");
            sb.Append(vamp.actingDisease.id);
            sb.Append("\n");
        }

        return CUtils.Base64Encode(sb.ToString());
    }

    /// <summary>
    /// Encodes a country: base members, then pipes (p:), government action events (a:), optional
    /// ape colony and spawn positions (c:, i:), the state of air and sea routes (ra:, rs:), and the
    /// countries behind hidden infected flights and boats (hf:, hb:).
    /// </summary>
    private static string SerializeCountry(Country c, bool forNetworking)
    {
        StringBuilder sb = SerializeBase(c);

        sb.Append("p:");

        foreach (var item in c.pipes)
        {
            sb.Append(item.Key).Append("/").Append(Convert.ToString(item.Value.val, CultureInfo.InvariantCulture)).Append(",");
        }
        sb.Append("\n");

        sb.Append("a:");
        foreach (var item in c.governmentActionEvents)
        {
            // Each event is id:turn:removed, so colons also appear inside this list. The loader
            // splits the line on ',' first and then on ':'.
            sb.Append(item.id).Append(":").Append(item.turn).Append(":").Append(item.removed).Append(",");
        }
        sb.Append("\n");

        if (c.apeColonyPosition != null)
        {
            sb.Append("c:").Append(CUtils.SerializeVector3(c.apeColonyPosition.Value));
            sb.Append("\n");
        }

        if (c.initialSpawnPosition != null)
        {
            sb.Append("i:").Append(CUtils.SerializeVector3(c.initialSpawnPosition.Value));
            sb.Append("\n");
        }

        sb.Append("\n");

        sb.Append("ra:");
        foreach (TravelRoute route in c.airRoutes)
        {
            string dID = "";
            string sID = "";

            if (route.destination != null)
            {
                dID = route.destination.id;
            }

            if (route.source != null)
            {
                sID = route.source.id;
            }

            // A route is source:destination:forward:time. A null endpoint gives an empty id, and
            // the time is written in round-trip format in invariant culture.
            sb.Append(sID).Append(":").Append(dID).Append(":").Append(route.forward).Append(":").Append(route.currentTime.ToString("r", CultureInfo.InvariantCulture)).Append(",");
        }
        sb.Append("\n");

        sb.Append("rs:");
        foreach (TravelRoute route in c.seaRoutes)
        {
            string dID = "";
            string sID = "";

            if (route.destination != null)
            {
                dID = route.destination.id;
            }

            if (route.source != null)
            {
                sID = route.source.id;
            }

            sb.Append(sID).Append(":").Append(dID).Append(":").Append(route.forward).Append(":").Append(route.currentTime.ToString("r", CultureInfo.InvariantCulture)).Append(",");
        }
        sb.Append("\n");

        // hf and hb list the ids of the countries the hidden flights and boats came from. hb is
        // the last line and has no newline after it.
        sb.Append("hf:");
        foreach (Country country in c.dispatchedHiddenInfectedFlights)
        {
            sb.Append(country.id).Append(",");
        }
        sb.Append("\n");
        sb.Append("hb:");
        foreach (Country country in c.dispatchedHiddenInfectedBoats)
        {
            sb.Append(country.id).Append(",");
        }

        return CUtils.Base64Encode(sb.ToString());
    }

    /// <summary>
    /// Applies one id:encoded country record onto the country already in w with that id. An unknown
    /// id is only logged, so countries are never created here. It first creates a LocalDisease on
    /// every disease for this country and clears the hidden-dispatch lists, which are then refilled
    /// from the record.
    /// </summary>
    private static void UnserializeCountry(World w, string encoded)
    {
        int firstColon = encoded.IndexOf(':');

        string countryID = encoded.Substring(0, firstColon);
        Country c = w.countries.Find(a => a.id == countryID);
        if (c != null)
        {
            for (int i = 0; i < w.diseases.Count; i++)
            {
                w.diseases[i].CreateLocalDisease(c);
            }
            c.dispatchedHiddenInfectedFlights.Clear();
            c.dispatchedHiddenInfectedBoats.Clear();

            string encodedStr = CUtils.Base64Decode(encoded.Substring(firstColon + 1));

            UnserializeBase(c, encodedStr);
            string[] lines = encodedStr.Split(new char[] { '\n' });
            for (int l = 0; l < lines.Length; l++)
            {
                if (lines[l].StartsWith("p:"))
                {
                    string[] pipes = lines[l].Substring(2).Split(new char[] { ',' });
                    for (int i = 0; i < pipes.Length; i++)
                    {
                        if (!String.IsNullOrEmpty(pipes[i]))
                        {
                            string[] str = pipes[i].Split('/');
                            Country.PopulationPipe pipe = new Country.PopulationPipe();
                            pipe.Set(Double.Parse(str[1], CultureInfo.InvariantCulture));
                            c.pipes[int.Parse(str[0])] = pipe;
                        }
                    }
                }
                if (lines[l].StartsWith("a:"))
                {
                    foreach (string event1 in lines[l].Substring(2).Split(new char[] { ',' }))
                    {
                        if (!String.IsNullOrEmpty(event1))
                        {
                            string[] actAndTurn = event1.Split(new char[] { ':' });
                            // Every event id goes into actionsTaken, and an event object is built
                            // only when a turn follows. X:12:True adds X and an event (X, 12,
                            // removed true), while X:12 gives removed false.
                            c.actionsTaken.Add(actAndTurn[0]);
                            if (actAndTurn.Length > 1)
                            {
                                c.governmentActionEvents.Add(new Country.GovernmentActionEvent(actAndTurn[0], Int32.Parse(actAndTurn[1]), actAndTurn.Length > 2 ? bool.Parse(actAndTurn[2]) : false));
                            }
                        }
                    }
                }

                if (lines[l].StartsWith("ra:"))
                {
                    foreach (string e in lines[l].Substring(3).Split(','))
                    {
                        if (!String.IsNullOrEmpty(e))
                        {
                            string[] arr = e.Split(':');
                            if (arr.Length >= 3)
                            {
                                string sourceName = arr[0];
                                string destName = arr[1];
                                bool forward = bool.Parse(arr[2]);
                                float turn = float.Parse(arr[3], CultureInfo.InvariantCulture);

                                // The saved route is matched to an existing route with the same
                                // endpoints, where an empty saved id matches a null endpoint. Only
                                // matched routes are updated and marked initialised, and no route
                                // is ever created here.
                                TravelRoute route = c.airRoutes.Find(a => ((a.source == null && (string.IsNullOrEmpty(sourceName))) || (a.source != null && a.source.id == sourceName)) && ((a.destination == null && (string.IsNullOrEmpty(destName))) || (a.destination != null && a.destination.id == destName)));
                                if (route != null)
                                {
                                    route.initialised = true;
                                    route.currentTime = turn;
                                    route.forward = forward;
                                }
                            }
                        }
                    }
                }

                if (lines[l].StartsWith("rs:"))
                {
                    foreach (string e in lines[l].Substring(3).Split(','))
                    {
                        if (!String.IsNullOrEmpty(e))
                        {

                            string[] arr = e.Split(':');
                            if (arr.Length >= 3)
                            {
                                string sourceName = arr[0];
                                string destName = arr[1];
                                bool forward = bool.Parse(arr[2]);
                                float turn = float.Parse(arr[3], CultureInfo.InvariantCulture);

                                TravelRoute route = c.seaRoutes.Find(a => ((a.source == null && (string.IsNullOrEmpty(sourceName))) || (a.source != null && a.source.id == sourceName)) && ((a.destination == null && (string.IsNullOrEmpty(destName))) || (a.destination != null && a.destination.id == destName)));
                                if (route != null)
                                {
                                    route.initialised = true;
                                    route.currentTime = turn;
                                    route.forward = forward;
                                }
                            }
                        }
                    }
                }
                if (lines[l].StartsWith("hf:"))
                {
                    foreach (string countryString in lines[l].Substring(3).Split(','))
                    {
                        if (!String.IsNullOrEmpty(countryString))
                        {
                            // Each origin country is looked up with w.GetCountry and added exactly
                            // as returned.
                            Country originatedCountry = w.GetCountry(countryString);

                            c.dispatchedHiddenInfectedFlights.Add(originatedCountry);
                        }
                    }
                }
                if (lines[l].StartsWith("hb:"))
                {
                    foreach (string countryString in lines[l].Substring(3).Split(','))
                    {
                        if (!String.IsNullOrEmpty(countryString))
                        {
                            Country originatedCountry = w.GetCountry(countryString);

                            c.dispatchedHiddenInfectedBoats.Add(originatedCountry);
                        }
                    }
                }
                if (lines[l].StartsWith("c:"))
                {
                    c.apeColonyPosition = CUtils.UnserializeVector3(lines[l].Substring(2));
                }
                if (lines[l].StartsWith("i:"))
                {
                    c.initialSpawnPosition = CUtils.UnserializeVector3(lines[l].Substring(2));
                }
                // A v: line is handed to this country's CountryView from CInterfaceManager. If no
                // view exists, this is logged.
                if (lines[l].StartsWith("v:"))
                {
                    CountryView view = CInterfaceManager.instance.GetCountryView(c.id);
                    if (view == null)
                    {
                        Debug.LogError("No country view found for country: " + c.id);
                    }
                    else
                    {
                        view.Unserialize(lines[l].Substring(2));
                    }
                }
            }
            // fortState comes from the base members applied above. Any country whose state is not
            // INACTIVE is added to w.fortCountries.
            if (c.fortState != Country.EFortState.INACTIVE)
            {
                w.fortCountries.Add(c);
            }
        }
        else
        {
            Debug.LogError("Could not find country '" + countryID + "'");
        }
    }

    /// <summary>
    /// Writes one line per turn, turn:encodedList, where each list is encoded by
    /// SerializeGameStats. The whole block is encoded again so it fits on one outer line.
    /// </summary>
    private static string SerializeStatsHistory(IDictionary<int, List<GameStats>> history)
    {
        StringBuilder sb2 = new StringBuilder();
        foreach (KeyValuePair<int, List<GameStats>> turn in history)
        {
            {
                sb2.Append(turn.Key).Append(":");
                sb2.Append(SerializeGameStats(turn.Value));
                sb2.Append("\n");
            }
        }
        return CUtils.Base64Encode(sb2.ToString());
    }

    private static void UnserializeStatsHistory(IDictionary<int, List<GameStats>> history, string encoded)
    {
        string[] turns = CUtils.Base64Decode(encoded).Split(new char[] { '\n' });
        for (int t = 0; t < turns.Length; t++)
        {
            if (!String.IsNullOrEmpty(turns[t]))
            {
                int firstColon = turns[t].IndexOf(':');
                // Each line is turn:encoded, for example 12:..., and is split at its first colon.
                int turn = int.Parse(turns[t].Substring(0, firstColon));

                // Each turn's list replaces whatever the history held for that turn, and turns
                // absent from the save are kept.
                history[turn] = UnserializeGameStats(turns[t].Substring(firstColon + 1));

            }
        }
    }

    private static string SerializeLocalStatsHistory(IDictionary<int, List<LocalGameStats>> history)
    {
        StringBuilder sb2 = new StringBuilder();
        foreach (KeyValuePair<int, List<LocalGameStats>> turn in history)
        {
            {
                sb2.Append(turn.Key).Append(":");
                sb2.Append(SerializeLocalGameStats(turn.Value));
                sb2.Append("\n");
            }
        }
        return CUtils.Base64Encode(sb2.ToString());
    }

    private static void UnserializeLocalStatsHistory(IDictionary<int, List<LocalGameStats>> history, string encoded)
    {
        string[] turns = CUtils.Base64Decode(encoded).Split(new char[] { '\n' });
        for (int t = 0; t < turns.Length; t++)
        {
            if (!String.IsNullOrEmpty(turns[t]))
            {
                int firstColon = turns[t].IndexOf(':');
                int turn = int.Parse(turns[t].Substring(0, firstColon));

                history[turn] = UnserializeLocalGameStats(turns[t].Substring(firstColon + 1));

            }
        }
    }

    /// <summary>
    /// Each news item becomes one line of colon-separated parts from SerializeNewsItem.
    /// </summary>
    private static string SerializeNewsHistory(List<IGame.NewsItem> history)
    {
        StringBuilder sb2 = new StringBuilder();
        foreach (IGame.NewsItem news in history)
        {
            sb2.Append(SerializeNewsItem(news)).Append("\n");
        }
        return CUtils.Base64Encode(sb2.ToString());
    }

    private static void UnserializeNewsHistory(List<IGame.NewsItem> history, string encoded)
    {
        string[] newsStrings = CUtils.Base64Decode(encoded).Split(new char[] { '\n' });
        for (int t = 0; t < newsStrings.Length; t++)
        {
            if (!String.IsNullOrEmpty(newsStrings[t]))
            {
                // Empty lines, such as the one after the final newline, are skipped.
                history.Add(UnserializeNewsItem(newsStrings[t]));
            }
        }
    }

    /// <summary>
    /// Uses three layers: each stats object's base lines are encoded into one line, the lines are
    /// joined by newlines, and the whole text is encoded again.
    /// </summary>
    private static string SerializeGameStats(List<GameStats> stats)
    {
        StringBuilder sb2 = new StringBuilder();
        for (int i = 0; i < stats.Count; i++)
        {
            sb2.Append(CUtils.Base64Encode(SerializeBase(stats[i]).ToString())).Append("\n");
        }
        return CUtils.Base64Encode(sb2.ToString());
    }

    private static List<GameStats> UnserializeGameStats(string encoded)
    {
        string[] lines = CUtils.Base64Decode(encoded).Split(new char[] { '\n' });
        List<GameStats> stats = new List<GameStats>();
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (!String.IsNullOrEmpty(line))
            {
                GameStats gs = new GameStats();
                // Each non-empty line is decoded once more and applied to a new stats object.
                UnserializeBase(gs, CUtils.Base64Decode(line));
                stats.Add(gs);
            }
        }
        return stats;
    }

    private static string SerializeLocalGameStats(List<LocalGameStats> stats)
    {
        StringBuilder sb2 = new StringBuilder();
        for (int i = 0; i < stats.Count; i++)
        {
            sb2.Append(CUtils.Base64Encode(SerializeBase(stats[i]).ToString())).Append("\n");
        }
        return CUtils.Base64Encode(sb2.ToString());
    }

    private static List<LocalGameStats> UnserializeLocalGameStats(string encoded)
    {
        string[] lines = CUtils.Base64Decode(encoded).Split(new char[] { '\n' });
        List<LocalGameStats> stats = new List<LocalGameStats>();
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (!String.IsNullOrEmpty(line))
            {
                LocalGameStats gs = new LocalGameStats();
                UnserializeBase(gs, CUtils.Base64Decode(line));
                stats.Add(gs);
            }
        }
        return stats;
    }

    /// <summary>
    /// The simulator's base lines are encoded as one record followed by a newline, and the result
    /// is encoded again.
    /// </summary>
    private static string SerializeDiseaseSimulator(DiseaseSimulator simulator)
    {
        StringBuilder sb2 = new StringBuilder();
        sb2.Append(CUtils.Base64Encode(SerializeBase(simulator).ToString())).Append("\n");
        return CUtils.Base64Encode(sb2.ToString());
    }

    private static void UnserializeDiseaseSimulator(string encoded)
    {
        string line = CUtils.Base64Decode(encoded);
        UnserializeBase(new DiseaseSimulator(), line);
    }

    /// <summary>
    /// The format is turn:countryIds:diseaseIds:priority:encodedText, followed by :field|literal
    /// for each parameter. Ids are separated by '/', a null country becomes an empty id and a null
    /// disease becomes 0. The text is encoded, but fields and literals are written as they are, so
    /// they must not contain ':' or '|'.
    /// </summary>
    private static string SerializeNewsItem(IGame.NewsItem item)
    {
        StringBuilder sb = new StringBuilder();

        StringBuilder countryIDs = new StringBuilder();
        StringBuilder diseaseIDs = new StringBuilder();

        for (int c = 0; c < item.countries.Length; c++)
        {
            if (c > 0)
            {
                countryIDs.Append('/');
            }
            countryIDs.Append(item.countries[c] != null ? item.countries[c].id : "");
        }

        for (int d = 0; d < item.diseases.Length; d++)
        {
            if (d > 0)
            {
                diseaseIDs.Append('/');
            }
            diseaseIDs.Append(item.diseases[d] != null ? item.diseases[d].id : 0);
        }

        sb.Append(item.turn).Append(":")
            .Append(countryIDs.ToString()).Append(":")
            .Append(diseaseIDs.ToString()).Append(":")
            .Append(item.priority).Append(":")
            .Append(CUtils.Base64Encode(item.news.text));
        for (int i = 0; i < item.news.parameters.Count; i++)
        {
            sb.Append(":");
            if (!String.IsNullOrEmpty(item.news.parameters[i].field))
            {
                sb.Append(item.news.parameters[i].field);
            }
            sb.Append("|");
            if (!String.IsNullOrEmpty(item.news.parameters[i].literal))
            {
                sb.Append(item.news.parameters[i].literal);
            }
        }
        return sb.ToString();
    }

    private static IGame.NewsItem UnserializeNewsItem(string str)
    {
        IGame.NewsItem item = new IGame.NewsItem();
        string[] items = str.Split(new char[] { ':' });

        // Fewer than five parts returns a blank NewsItem instead of throwing.
        if (items.Length >= 5)
        {
            item.turn = int.Parse(items[0]);

            string[] countryIDs = items[1].Split(new char[] { '/' });
            Country[] countries = new Country[countryIDs.Length];
            for (int i = 0; i < countryIDs.Length; i++)
            {
                // Ids are looked up through World.instance rather than a world passed in, so that
                // instance must already hold the loaded countries and diseases.
                countries[i] = World.instance.GetCountry(countryIDs[i]);
            }
            item.countries = countries;

            string[] diseaseIDs = items[2].Split(new char[] { '/' });
            Disease[] diseases = new Disease[diseaseIDs.Length];
            for (int i = 0; i < diseaseIDs.Length; i++)
            {
                diseases[i] = World.instance.GetDisease(int.Parse(diseaseIDs[i]));
            }
            item.diseases = diseases;

            item.priority = int.Parse(items[3]);
            item.news = new ParameterisedString(CUtils.Base64Decode(items[4]));

            for (int i = 5; i < items.Length; i++)
            {
                string[] parts = items[i].Split(new char[] { '|' });
                // Only pieces with exactly one '|' become parameters. An empty field or literal
                // comes back as an empty string.
                if (parts.Length == 2)
                {
                    item.news.parameters.Add(new StringParameter(parts[0], parts[1]));
                }
            }
        }
        return item;
    }

    /// <summary>
    /// Encodes replay data: base members, then per-disease parameter records as comma-separated
    /// encoded blocks, spawn positions separated by '|', event and game seeds, gene ids, replay
    /// event records and an optional turn order.
    /// </summary>
    public static string SerializeReplay(ReplayData data)
    {
        StringBuilder sb = SerializeBase(data);

        sb.Append("parameters:");
        for (int i = 0; i < data.diseases.Count; i++)
        {
            ReplayData.DiseaseParameters param = data.diseases[i];
            sb.Append(CUtils.Base64Encode(SerializeBase(param).ToString()));
            if (i < data.diseases.Count - 1)
            {
                sb.Append(",");
            }
        }
        sb.Append("\n");

        sb.Append("spawns:");
        for (int i = 0; i < data.diseases.Count; i++)
        {
            ReplayData.DiseaseParameters param = data.diseases[i];
            sb.Append(CUtils.SerializeVector3(param.initialSpawnPosition));
            if (i < data.diseases.Count - 1)
            {
                sb.Append("|");
            }
        }
        sb.Append("\n");

        sb.Append("eventseeds:");
        for (int i = 0; i < data.eventSeeds.Count; i++)
        {
            sb.Append(data.eventSeeds[i]);
            if (i < data.eventSeeds.Count - 1)
            {
                sb.Append(",");
            }
        }
        sb.Append("\n");

        sb.Append("gameseeds:");
        for (int i = 0; i < data.gameSeeds.Count; i++)
        {
            sb.Append(data.gameSeeds[i]);
            if (i < data.gameSeeds.Count - 1)
            {
                sb.Append(",");
            }
        }
        sb.Append("\n");

        sb.Append("genes:");
        if (data.genes != null)
        {
            for (int i = 0; i < data.genes.Length; i++)
            {
                sb.Append(data.genes[i]);
                if (i < data.genes.Length - 1)
                {
                    sb.Append(",");
                }
            }
        }
        sb.Append("\n");

        sb.Append("events:");
        for (int i = 0; i < data.replayEvents.Count; i++)
        {
            ReplayData.ReplayEvent param = data.replayEvents[i];
            sb.Append(CUtils.Base64Encode(SerializeBase(param).ToString()));
            if (i < data.replayEvents.Count - 1)
            {
                sb.Append(",");
            }
        }
        sb.Append("\n");

        if (data.turnOrder != null)
        {
            sb.Append("turnorder:");

            for (int i = 0; i < data.turnOrder.Count; i++)
            {
                sb.Append(data.turnOrder[i]);
                if (i < data.turnOrder.Count - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append("\n");
        }

        return CUtils.Base64Encode(sb.ToString());
    }

    /// <summary>
    /// Reverses SerializeReplay onto replay, appending to its diseases, events and seed lists.
    /// turnOrder is reset to null first and stays null unless a non-empty turnorder line is
    /// present.
    /// </summary>
    public static void UnserializeReplay(ReplayData replay, string encoded)
    {
        encoded = CUtils.Base64Decode(encoded);
        UnserializeBase(replay, encoded);

        string[] lines = encoded.Split(new char[] { '\n' });

        replay.turnOrder = null;

        for (int l = 0; l < lines.Length; l++)
        {
            string line = lines[l];
            if (line.StartsWith("parameters:"))
            {
                string[] parameters = line.Substring(11).Split(new char[] { ',' });
                for (int j = 0; j < parameters.Length; j++)
                {
                    ReplayData.DiseaseParameters param = new ReplayData.DiseaseParameters();
                    UnserializeBase(param, CUtils.Base64Decode(parameters[j]));
                    replay.diseases.Add(param);
                }
            }
            else if (line.StartsWith("spawns:"))
            {
                string[] spawns = line.Substring(7).Split(new char[] { '|' });
                for (int j = 0; j < spawns.Length; j++)
                {
                    // Spawns are matched to parameter records by index, so parameters must be
                    // parsed first. Spawns beyond the parameter count are logged and dropped.
                    if (replay.diseases.Count > j)
                    {
                        replay.diseases[j].initialSpawnPosition = CUtils.UnserializeVector3(spawns[j]);
                    }
                    else
                    {
                        Debug.LogError("Got spawn position for disease index " + j + " but only " + replay.diseases.Count + " found");
                    }
                }
            }
            else if (line.StartsWith("events:"))
            {
                string[] parameters = line.Substring("events:".Length).Split(new char[] { ',' });
                for (int j = 0; j < parameters.Length; j++)
                {
                    // Empty pieces, such as those from an empty events: line, are skipped.
                    if (String.IsNullOrEmpty(parameters[j]))
                    {
                        continue;
                    }
                    ReplayData.ReplayEvent param = new ReplayData.ReplayEvent();
                    UnserializeBase(param, CUtils.Base64Decode(parameters[j]));
                    replay.replayEvents.Add(param);
                }
            }
            else if (line.StartsWith("eventseeds:"))
            {
                string[] eventSeeds = line.Substring("eventseeds:".Length).Split(new char[] { ',' });
                for (int j = 0; j < eventSeeds.Length; j++)
                {
                    if (!String.IsNullOrEmpty(eventSeeds[j]))
                    {
                        replay.eventSeeds.Add(int.Parse(eventSeeds[j]));
                    }
                }
            }
            else if (line.StartsWith("gameseeds:"))
            {
                string[] gameSeeds = line.Substring("gameseeds:".Length).Split(new char[] { ',' });
                for (int j = 0; j < gameSeeds.Length; j++)
                {
                    if (!String.IsNullOrEmpty(gameSeeds[j]))
                    {
                        replay.gameSeeds.Add(int.Parse(gameSeeds[j]));
                    }
                }
            }
            else if (line.StartsWith("genes:"))
            {
                if (string.IsNullOrEmpty(line.Substring(6)))
                {
                    // An empty gene list gives an empty array rather than null.
                    replay.genes = new string[0];
                }
                else
                {
                    string[] geneIDs = line.Substring(6).Split(new char[] { ',' });
                    replay.genes = geneIDs;
                }
            }
            else if (line.StartsWith("turnorder:"))
            {
                string turns = line.Substring("turnorder:".Length);
                if (!String.IsNullOrEmpty(turns))
                {
                    string[] items = turns.Split(new char[] { ',' });
                    replay.turnOrder = new List<int>();
                    for (int j = 0; j < items.Length; j++)
                    {
                        replay.turnOrder.Add(Int32.Parse(items[j]));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Encodes a local disease as its base members, the actions taken as a comma list, and an
    /// optional castle position under c:.
    /// </summary>
    private static string SerializeLocalDisease(LocalDisease ld, bool forNetworking)
    {
        StringBuilder sb = SerializeBase(ld);

        sb.Append("actions:");
        foreach (string str in ld.actionsTaken)
        {
            sb.Append(str).Append(",");
        }
        sb.Append("\n");

        if (ld.castlePosition != null)
        {
            sb.Append("c:").Append(CUtils.SerializeVector3(ld.castlePosition.Value));
            sb.Append("\n");
        }

        return CUtils.Base64Encode(sb.ToString());
    }

    /// <summary>
    /// Applies a record keyed diseaseId/countryId onto the LocalDisease that the disease already
    /// holds for that country. If either id is unknown, the record is only logged.
    /// </summary>
    private static void UnserializeLocalDisease(World w, string encoded)
    {
        int firstColon = encoded.IndexOf(':');
        string str = encoded.Substring(0, firstColon);
        string[] arr = str.Split(new char[] { '/' });
        int diseaseID = int.Parse(arr[0]);
        string countryID = arr[1];
        Country c = w.countries.Find(a => a.id == countryID);
        Disease d = w.diseases.Find(a => a.id == diseaseID);
        if (c != null && d != null)
        {
            LocalDisease ld = d.GetLocalDisease(c);
            string encodedStr = CUtils.Base64Decode(encoded.Substring(firstColon + 1));
            UnserializeBase(ld, encodedStr);
            string[] lines = encodedStr.Split(new char[] { '\n' });
            for (int l = 0; l < lines.Length; l++)
            {
                if (lines[l].StartsWith("actions:"))
                {
                    foreach (string act in lines[l].Substring(8).Split(new char[] { ',' }))
                    {
                        // Action ids are appended to the existing list.
                        ld.actionsTaken.Add(act);
                    }
                }
                if (lines[l].StartsWith("c:"))
                {
                    ld.castlePosition = CUtils.UnserializeVector3(lines[l].Substring(2));
                }
            }
        }
        else
        {
            Debug.LogError("Could not find local Disease '" + str + "'");
        }
    }

    /// <summary>
    /// Applies name:encodedValue lines to the public members of ob that match a name exactly. Each
    /// value is decoded, then built with the type's own Deserialize for the five special types,
    /// Enum.Parse for enums, or Convert.ChangeType otherwise. Names with no matching member,
    /// members marked NonSerialized and members failing CanSerializeField are ignored. A decode
    /// failure skips the whole line, and a conversion failure is logged while the member keeps its
    /// value.
    /// </summary>
    private static void UnserializeBase(object ob, string str)
    {
        Type t = ob.GetType();
        string[] lines = str.Split(new char[] { '\n' });
        for (int l = 0; l < lines.Length; l++)
        {
            string identifier = lines[l];
            if (!String.IsNullOrEmpty(identifier))
            {
                int colon = identifier.IndexOf(':');
                // colon > 0 requires a non-empty name, so a line starting with ':' or with no
                // colon is ignored.
                if (colon > 0)
                {
                    string value_name = identifier.Substring(0, colon);
                    FieldInfo info = t.GetField(value_name);
                    if (info != null)
                    {
                        // Fields marked NonSerialized are skipped even if the save has a line for
                        // them.
                        if (info.IsDefined(typeof(NonSerializedAttribute), true))
                        {
                            continue;
                        }
                        if (CanSerializeField(info.FieldType))
                        {
                            string value = null;
                            try
                            {
                                value = CUtils.Base64Decode(identifier.Substring(colon + 1));
                            }
                            catch (Exception e)
                            {
                                Debug.Log("Unable to base64decode value for: " + value_name + " line: '" + identifier + "'" + "\n" + e);
                                continue; // don't bother trying to set a field
                            }
                            try
                            {
                                // Checks run in this order, so the five custom types are matched
                                // before the enum and general conversions.
                                if (info.FieldType == typeof(MovingAverage))
                                {
                                    info.SetValue(ob, MovingAverage.Deserialize(value));
                                }
                                else if (info.FieldType == typeof(DiseaseSimulator))
                                {
                                    info.SetValue(ob, DiseaseSimulator.Deserialize(value));
                                }
                                else if (info.FieldType == typeof(CircularBuffer))
                                {
                                    info.SetValue(ob, CircularBuffer.Deserialize(value));
                                }
                                else if (info.FieldType == typeof(RollingHistory))
                                {
                                    info.SetValue(ob, RollingHistory.Deserialize(value));
                                }
                                else if (info.FieldType == typeof(TemporalBuckets))
                                {
                                    info.SetValue(ob, TemporalBuckets.Deserialize(value));
                                }
                                else if (info.FieldType.IsEnum)
                                {
                                    info.SetValue(ob, Enum.Parse(info.FieldType, value));
                                }
                                else
                                {
                                    info.SetValue(ob, Convert.ChangeType(value, info.FieldType));
                                }
                            }
                            catch (Exception e)
                            {
                                Debug.Log(ob + ": set value: '" + info.Name + "' to '" + value + "' wasn't able to convert to " + info.FieldType + "\n" + e);
                            }

                        }
                    }
                    // The same name is also tried as a property. A type with both a field and a
                    // readable, writable property of that name gets both set.
                    PropertyInfo pInfo = t.GetProperty(value_name);
                    if (pInfo != null && !pInfo.IsDefined(typeof(NonSerializedAttribute), true) && pInfo.CanWrite && pInfo.CanRead && CanSerializeField(pInfo.PropertyType))
                    {
                        string value = null;
                        try
                        {
                            value = CUtils.Base64Decode(identifier.Substring(colon + 1));
                        }
                        catch (Exception e)
                        {
                            Debug.Log("Unable to base64decode value for: " + value_name + " line: '" + identifier + "'" + "\n" + e);
                            continue; // don't bother trying to set a field
                        }
                        try
                        {
                            if (pInfo.PropertyType == typeof(MovingAverage))
                            {
                                pInfo.SetValue(ob, MovingAverage.Deserialize(value), null);
                            }
                            else if (pInfo.PropertyType == typeof(DiseaseSimulator))
                            {
                                pInfo.SetValue(ob, DiseaseSimulator.Deserialize(value), null);
                            }
                            else if (pInfo.PropertyType == typeof(CircularBuffer))
                            {
                                pInfo.SetValue(ob, CircularBuffer.Deserialize(value), null);
                            }
                            else if (pInfo.PropertyType == typeof(RollingHistory))
                            {
                                pInfo.SetValue(ob, RollingHistory.Deserialize(value), null);
                            }
                            else if (pInfo.PropertyType == typeof(TemporalBuckets))
                            {
                                pInfo.SetValue(ob, TemporalBuckets.Deserialize(value), null);
                            }
                            else if (pInfo.PropertyType.IsEnum)
                            {
                                pInfo.SetValue(ob, Enum.Parse(pInfo.PropertyType, value), null);
                            }
                            else
                            {
                                pInfo.SetValue(ob, Convert.ChangeType(value, pInfo.PropertyType), null);
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.Log(ob + ": set value: '" + pInfo.Name + "' to '" + value + "' wasn't able to convert to " + pInfo.PropertyType + "\n" + e);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes one name:encodedValue line for each public instance field, then for each public
    /// property that can be both read and written. Only members whose type passes CanSerializeField
    /// and that are not marked NonSerialized are written. Floats and doubles use the round-trip
    /// format, the special types their own Serialize, and anything else ToString. Null values are
    /// warned about and left out, so on load that member keeps its existing value. Callers extend
    /// the returned builder with their own keys.
    /// </summary>
    private static StringBuilder SerializeBase(object ob)
    {
        Type t = ob.GetType();
        FieldInfo[] fields = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < fields.Length; i++)
        {
            FieldInfo info = fields[i];
            if (info.IsDefined(typeof(NonSerializedAttribute), true) || !CanSerializeField(info.FieldType))
            {
                continue;
            }
            object o = info.GetValue(ob);
            if (o != null)
            {
                sb.Append(info.Name);
                sb.Append(":");
                {
                    // The round-trip "r" format is used so the written text parses back to the
                    // same float value.
                    if (info.FieldType == typeof(float))
                    {
                        sb.Append(CUtils.Base64Encode(((float)o).ToString("r")));
                    }
                    else if (info.FieldType == typeof(double))
                    {
                        sb.Append(CUtils.Base64Encode(((double)o).ToString("r")));
                    }
                    else if (info.FieldType == typeof(MovingAverage))
                    {
                        sb.Append(CUtils.Base64Encode(((MovingAverage)o).Serialize()));
                    }
                    else if (info.FieldType == typeof(DiseaseSimulator))
                    {
                        sb.Append(CUtils.Base64Encode(((DiseaseSimulator)o).Serialize()));
                    }
                    else if (info.FieldType == typeof(CircularBuffer))
                    {
                        sb.Append(CUtils.Base64Encode(((CircularBuffer)o).Serialize()));
                    }
                    else if (info.FieldType == typeof(RollingHistory))
                    {
                        sb.Append(CUtils.Base64Encode(((RollingHistory)o).Serialize()));
                    }
                    else if (info.FieldType == typeof(TemporalBuckets))
                    {
                        sb.Append(CUtils.Base64Encode(((TemporalBuckets)o).Serialize()));
                    }
                    else
                    {
                        sb.Append(CUtils.Base64Encode(o.ToString()));
                    }
                }
                sb.Append("\n");

            }
            else
            {
                Debug.LogWarning(String.Format("SERIALISATION: Field {0} in {1} has null value", info.Name, t.Name));
            }
        }

        // Properties are written after fields. Read-only and write-only properties are left out,
        // since they could not be both read here and set on load.
        PropertyInfo[] propertyFields = t.GetProperties(BindingFlags.Public | BindingFlags.Instance);
        for (int i = 0; i < propertyFields.Length; i++)
        {
            PropertyInfo info = propertyFields[i];
            if (info.IsDefined(typeof(NonSerializedAttribute), true) || !info.CanWrite || !info.CanRead || !CanSerializeField(info.PropertyType))
            {
                continue;
            }
            object o = info.GetValue(ob, null);
            if (o != null)
            {
                sb.Append(info.Name);
                sb.Append(":");
                {
                    if (info.PropertyType == typeof(MovingAverage))
                    {
                        sb.Append(CUtils.Base64Encode(((MovingAverage)o).Serialize()));
                    }
                    else if (info.PropertyType == typeof(DiseaseSimulator))
                    {
                        sb.Append(CUtils.Base64Encode(((DiseaseSimulator)o).Serialize()));
                    }
                    else if (info.PropertyType == typeof(CircularBuffer))
                    {
                        sb.Append(CUtils.Base64Encode(((CircularBuffer)o).Serialize()));
                    }
                    else if (info.PropertyType == typeof(RollingHistory))
                    {
                        sb.Append(CUtils.Base64Encode(((RollingHistory)o).Serialize()));
                    }
                    else if (info.PropertyType == typeof(TemporalBuckets))
                    {
                        sb.Append(CUtils.Base64Encode(((TemporalBuckets)o).Serialize()));
                    }
                    else if (info.PropertyType == typeof(float))
                    {
                        sb.Append(CUtils.Base64Encode(((float)o).ToString("r")));
                    }
                    else if (info.PropertyType == typeof(double))
                    {
                        sb.Append(CUtils.Base64Encode(((double)o).ToString("r")));
                    }
                    else
                    {
                        sb.Append(CUtils.Base64Encode(o.ToString()));
                    }
                }
                sb.Append("\n");

            }
            else
            {
                Debug.LogWarning(String.Format("SERIALISATION: Property {0} in {1} has null value", info.Name, t.Name));
            }
        }
        return sb;
    }

    /// <summary>
    /// Decides which member types SerializeBase and UnserializeBase handle: primitives (bool, char
    /// and the built-in numeric types), enums, strings and five custom types, but never arrays.
    /// Lists, dictionaries and object references fail this test and need the hand-written keys
    /// above. int[] also fails, because arrays are excluded before the primitive check.
    /// </summary>
    public static bool CanSerializeField(Type t)
    {
        return !t.IsArray && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(CircularBuffer) || t == typeof(MovingAverage) || t == typeof(DiseaseSimulator) || t == typeof(RollingHistory) || t == typeof(TemporalBuckets));
    }
}
