/// <summary>
/// Holds one lock entry, stored as the XML attributes Locked, TechType, Id and Level.
/// </summary>
public class EventLockTech {
  [System.Xml.Serialization.XmlAttribute("Locked")]
  public bool locked;
  [System.Xml.Serialization.XmlAttribute("TechType")]
  public Technology.ETechType techType { get; set; }
  [System.Xml.Serialization.XmlAttribute("Id")]
  public string id { get; set; }
  [System.Xml.Serialization.XmlAttribute("Level")]
  public int level { get; set; }

  /// <summary>
  /// XmlSerializer uses this constructor, so when TechType or Level is missing from the XML they
  /// stay at all and -1.
  /// </summary>
  public EventLockTech() {
    this.techType = Technology.ETechType.all;
    this.level = -1;
  }
}
