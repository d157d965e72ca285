/// <summary>
/// Records past game events (tech changes, ability uses and lockdowns), each stamped with a turn, a
/// sort value and a disease that defaults to the local player's. Lockdown records round-trip
/// through a colon-separated string that stores the disease by id.
/// </summary>
public class History {
  public int turn;
  public int sort;
  public Disease disease;
}

public class TechHistory : History {
  public string id;
  public bool evolved;

  public TechHistory(string id, bool evolved, int turn, int sort, Disease disease = null) {
    this.id = id;
    this.evolved = evolved;
    this.turn = turn;
    this.sort = sort;
    this .disease = disease ?? CGameManager.localPlayerInfo.disease;
  }
}

public class AbilityHistory : History {
  public EAbilityType ability;

  public AbilityHistory(EAbilityType ability, int turn, int sort, Disease disease = null) {
    this.ability = ability;
    this.turn = turn;
    this.sort = sort;
    this.disease = disease ?? CGameManager.localPlayerInfo.disease;
  }
}

public class LockdownHistory : History {
  public float lockdownPopulation;
  public int days;
  
  public LockdownHistory(float population, int days, int turn, int sort, Disease disease = null) {
    lockdownPopulation = population;
    this.days = days;
    this.turn = turn;
    this.sort = sort;
    this.disease = disease ?? CGameManager.localPlayerInfo.disease;
  }

  public string Serialize() {
    // Fields go in the order turn, sort, disease id, population, days, which Deserialize reads
    // back by position, e.g. "3:0:2:0.5:7".
    return turn + ":" + sort + ":" + disease.id + ":" + lockdownPopulation + ":" + days;
  }

  public static LockdownHistory Deserialize(string str, World world) {
    var s = str.Split(':');
    var t = int.Parse(s[0]);
    var so = int.Parse(s[1]);
    var id = int.Parse(s[2]);
    var p = float.Parse(s[3]);
    var d = int.Parse(s[4]);

    // The world must already hold this disease, because a null result makes the constructor fall
    // back to the local player's disease.
    var di = world.GetDisease(id);

    return new LockdownHistory(p, d, t, so, di);
  }
}
