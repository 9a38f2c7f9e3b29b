/*
 * Plain data holders for master game data: skill text, experience values, event cards and manager
 * messages, grouped in GameData by integer key or as condition lists. Exp maps its field to the
 * JSON key "exp".
 */
using Valvador.LitJson;
using System.Collections.Generic;
using HRBall.DataModel;

public class SkillData
{
  public string skillName;
  public string skillIcon;
  public string description;
}

public class Exp
{
  [JsonProperty("exp")]
  public int exp;
}

public class EventCardProperty
{
  public string effect;
  public string name;
  public string description;
  public string resource;
}

public class ManagerMsgProperty
{
  public int id;
  public string text;
}

public class GameData
{

  public Dictionary<int, SkillData>     comboSkillData;
  public Dictionary<int, SkillData>     orderSkillData;
  public Dictionary<int, SkillData>     mainSkillData;
  public Dictionary<int, SkillData>     subSkillData;
  public List<OrderSkillCondition>      orderSkillConditions;
  public List<ComboSkillCondition>      comboSkillConditions;
  public Dictionary<int, Exp>           expData;
  public Dictionary<int, EventCardProperty> eventCardData;
  public Dictionary<int, ManagerMsgProperty> managerMsgData;
}
