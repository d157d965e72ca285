using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A scenario event, read from the "events" XML of the scenario's folder (root &lt;GameEvents&gt;,
/// one &lt;GameEvent Name="..." MaxTimes="1"&gt; each). Once a day, for each disease, an event whose
/// disease types, enable, disease, country and local conditions hold fires: for a country
/// condition or local condition, in the first country (in world order) where they hold. Its
/// outcomes then run: ALWAYS and NONE outcomes each with their Chance in 100 (1 or more when the
/// attribute is left out means always), IF / ELSEIF / ELSE as a chain where the first whose
/// conditions hold runs. World.firedEvents counts the firings by disease id and event number.
/// </summary>
public class GameEvent
{
	[XmlAttribute("Name")]
	public string name;

	/// <summary>How many times the event may fire for a disease; 0 for no limit.</summary>
	[XmlAttribute("MaxTimes")]
	public int maxTimes = 1;

	/// <summary>The disease types the event is for; none named means all.</summary>
	[XmlElement("Types")]
	public TypeCondition typeCondition = new TypeCondition();

	[XmlElement("EnableCondition")]
	public EnableEventCondition enableCondition;

	[XmlElement("DiseaseCondition")]
	public DiseaseCondition diseaseCondition;

	[XmlElement("CountryCondition")]
	public CountryCondition countryCondition;

	[XmlElement("LocalCondition")]
	public LocalCondition localCondition;

	[XmlElement("EventOutcome")]
	public List<EventOutcome> outcomes = new List<EventOutcome>();

	/// <summary>The root of an events file.</summary>
	[XmlRoot("GameEvents")]
	public class GameEventList
	{
		[XmlElement("GameEvent")]
		public List<GameEvent> events = new List<GameEvent>();
	}

	/// <summary>What an event is checked and run for: the world, the disease, and the country it fires in.</summary>
	public class Context
	{
		public World world;
		public Disease disease;
		public Country country;
		public List<GameEvent> events;

		public LocalDisease localDisease
		{
			get { return (disease != null && country != null) ? disease.GetLocalDisease(country) : null; }
		}

		/// <summary>The object a field names: a Reference on a country target names the country by id.</summary>
		public object GetTarget(EReflectionTarget target, string reference)
		{
			Country c = country;
			if (!string.IsNullOrEmpty(reference) && world != null)
			{
				c = world.countries.Find(x => string.Equals(x.id, reference, StringComparison.OrdinalIgnoreCase)) ?? c;
			}
			switch (target)
			{
			case EReflectionTarget.COUNTRY:
				return c;
			case EReflectionTarget.LOCALDISEASE:
				return (disease != null && c != null) ? disease.GetLocalDisease(c) : null;
			default:
				return disease;
			}
		}

		/// <summary>Whether the event named (or numbered) has fired for the disease.</summary>
		public bool HasFired(string eventName)
		{
			if (world == null || disease == null || events == null)
			{
				return false;
			}
			int number = events.FindIndex(e => e.name == eventName);
			if (number < 0 && !int.TryParse(eventName, out number))
			{
				return false;
			}
			return GetFiredCount(world, disease, number) > 0;
		}
	}

	/// <summary>The events of an events file's text; an empty list when there is none or it cannot be read.</summary>
	public static List<GameEvent> LoadEvents(string xml)
	{
		if (string.IsNullOrEmpty(xml))
		{
			return new List<GameEvent>();
		}
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(GameEventList));
			using (StringReader reader = new StringReader(xml.TrimStart('\uFEFF')))
			{
				GameEventList list = (GameEventList)serializer.Deserialize(reader);
				return list.events ?? new List<GameEvent>();
			}
		}
		catch (Exception e)
		{
			Debug.LogError("GameEvent: cannot read events: " + e.GetBaseException().Message);
			return new List<GameEvent>();
		}
	}

	public static int GetFiredCount(World world, Disease disease, int number)
	{
		Dictionary<int, int> fired;
		int count;
		if (world.firedEvents.TryGetValue(disease.id.ToString(), out fired) && fired.TryGetValue(number, out count))
		{
			return count;
		}
		return 0;
	}

	/// <summary>The event phase of the scenario's events: each disease's due events fire in list order.</summary>
	public static void UpdateEvents(World world, List<GameEvent> events)
	{
		if (world == null || events == null || events.Count == 0)
		{
			return;
		}
		foreach (Disease disease in new List<Disease>(world.diseases))
		{
			if (disease.nexus == null)
			{
				continue;
			}
			for (int i = 0; i < events.Count; i++)
			{
				Context context = new Context { world = world, disease = disease, events = events };
				if (events[i].CanFire(context, i))
				{
					events[i].Fire(context, i);
				}
			}
		}
	}

	/// <summary>Whether the event fires now for the context's disease; sets the country it fires in.</summary>
	public bool CanFire(Context context, int number)
	{
		if (maxTimes > 0 && GetFiredCount(context.world, context.disease, number) >= maxTimes)
		{
			return false;
		}
		if (typeCondition != null && typeCondition.types.Count > 0 && !typeCondition.types.Contains(context.disease.diseaseType))
		{
			return false;
		}
		if (enableCondition != null && !AllHold(enableCondition.parameterConditions, context))
		{
			return false;
		}
		if (diseaseCondition != null && !DiseaseConditionHolds(diseaseCondition, context))
		{
			return false;
		}
		if (countryCondition == null && localCondition == null)
		{
			return true;
		}
		foreach (Country country in context.world.countries)
		{
			context.country = country;
			if (countryCondition != null && !AllHold(countryCondition.parameterConditions, context))
			{
				continue;
			}
			if (localCondition != null && !LocalConditionHolds(localCondition, context))
			{
				continue;
			}
			return true;
		}
		context.country = null;
		return false;
	}

	/// <summary>Counts the firing and runs the outcomes.</summary>
	public void Fire(Context context, int number)
	{
		string key = context.disease.id.ToString();
		if (!context.world.firedEvents.ContainsKey(key))
		{
			context.world.firedEvents[key] = new Dictionary<int, int>();
		}
		context.world.firedEvents[key][number] = GetFiredCount(context.world, context.disease, number) + 1;
		Debug.Log("Event fired: " + name + " (" + context.disease.name + (context.country != null ? ", " + context.country.id : "") + ")");

		bool chainDone = false;
		foreach (EventOutcome outcome in outcomes)
		{
			switch (outcome.logicalOp)
			{
			case EventOutcome.ELogicalOp.IF:
				chainDone = false;
				if (OutcomeConditionsHold(outcome, context))
				{
					chainDone = true;
					RunOutcome(outcome, context);
				}
				break;
			case EventOutcome.ELogicalOp.ELSEIF:
				if (!chainDone && OutcomeConditionsHold(outcome, context))
				{
					chainDone = true;
					RunOutcome(outcome, context);
				}
				break;
			case EventOutcome.ELogicalOp.ELSE:
				if (!chainDone)
				{
					chainDone = true;
					RunOutcome(outcome, context);
				}
				break;
			default:
				if (OutcomeConditionsHold(outcome, context) && (outcome.chance >= 100 || outcome.chance <= 1 || UnityEngine.Random.Range(0, 100) < outcome.chance))
				{
					RunOutcome(outcome, context);
				}
				break;
			}
		}
	}

	private static bool OutcomeConditionsHold(EventOutcome outcome, Context context)
	{
		if (outcome.diseaseCondition != null && !DiseaseConditionHolds(outcome.diseaseCondition, context))
		{
			return false;
		}
		if (outcome.countryCondition != null && (context.country == null || !AllHold(outcome.countryCondition.parameterConditions, context)))
		{
			return false;
		}
		if (outcome.localCondition != null && (context.country == null || !LocalConditionHolds(outcome.localCondition, context)))
		{
			return false;
		}
		return true;
	}

	public static bool AllHold(ParameterCondition[] conditions, Context context)
	{
		if (conditions != null)
		{
			foreach (ParameterCondition condition in conditions)
			{
				if (condition != null && !condition.IsTrue(context))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>A roll of 1..RandomRoll (100 when not set) must come under RandomChance, when a chance is set.</summary>
	private static bool RollHolds(int chance, int roll)
	{
		return chance <= 0 || UnityEngine.Random.Range(1, (roll > 0 ? roll : 100) + 1) <= chance;
	}

	private static bool LocalConditionHolds(LocalCondition condition, Context context)
	{
		return AllHold(condition.parameterConditions, context) && RollHolds(condition.randomChance, condition.randomRoll);
	}

	public static bool DiseaseConditionHolds(DiseaseCondition condition, Context context)
	{
		Disease disease = context.disease;
		if (!AllHold(condition.parameterConditions, context))
		{
			return false;
		}
		if (condition.techResearched != null && !Array.TrueForAll(condition.techResearched, t => disease.IsTechEvolved(t)))
		{
			return false;
		}
		if (condition.techNotResearched != null && Array.Exists(condition.techNotResearched, t => disease.IsTechEvolved(t)))
		{
			return false;
		}
		if (condition.anyTechResearched && !disease.technologies.Exists(t => disease.IsTechEvolved(t)))
		{
			return false;
		}
		if (condition.eventsFired != null && !Array.TrueForAll(condition.eventsFired, e => context.HasFired(e)))
		{
			return false;
		}
		if (condition.eventsNotFired != null && Array.Exists(condition.eventsNotFired, e => context.HasFired(e)))
		{
			return false;
		}
		if (condition.anyEventFired && !(context.world.firedEvents.ContainsKey(disease.id.ToString()) && context.world.firedEvents[disease.id.ToString()].Count > 0))
		{
			return false;
		}
		if (condition.hasFlags != null && !Array.TrueForAll(condition.hasFlags, f => disease.HasFlag(f)))
		{
			return false;
		}
		return RollHolds(condition.randomChance, condition.randomRoll);
	}

	/// <summary>An outcome's effects, popup, news and end message.</summary>
	private void RunOutcome(EventOutcome outcome, Context context)
	{
		if (outcome.diseaseEffect != null)
		{
			ApplyDiseaseEffect(outcome.diseaseEffect, context);
		}
		if (outcome.countryEffect != null && context.country != null)
		{
			ApplyEffects(outcome.countryEffect.parameterEffects, context);
			if (outcome.countryEffect.apeLabStatus.HasValue)
			{
				SetMember(context.country, "apeLabState", outcome.countryEffect.apeLabStatus.Value);
			}
		}
		if (outcome.localEffect != null)
		{
			// With no country (a world condition's outcome) its disease variables alone have a target.
			ApplyEffects(outcome.localEffect.parameterEffects, context);
			CallFunction(context.localDisease, outcome.localEffect.function, context.country);
		}
		if (!string.IsNullOrEmpty(outcome.debugMessage))
		{
			Debug.Log(outcome.debugMessage);
		}
		if (outcome.popupTitle != null || outcome.popupMessage != null)
		{
			context.world.popupMessages.Add(new PopupMessage(outcome.popupIcon, outcome.popupTitle ?? new ParameterisedString(""), CGameManager.GetDisplayDate(),
				outcome.popupMessage ?? new ParameterisedString(""), context.disease, context.country, outcome.popupType ?? PopupMessage.PopupType.Default));
		}
		if (outcome.newsMessages != null)
		{
			for (int i = 0; i < outcome.newsMessages.Count; i++)
			{
				int priority = (outcome.newsPriorities != null && i < outcome.newsPriorities.Count) ? outcome.newsPriorities[i] : 0;
				context.world.AddNewsItem(new IGame.NewsItem(outcome.newsMessages[i], context.disease, context.country, priority));
			}
		}
	}

	private static void ApplyDiseaseEffect(DiseaseEffect effect, Context context)
	{
		Disease disease = context.disease;
		ApplyEffects(effect.parameterEffects, context);
		if (!string.IsNullOrEmpty(effect.evolveTech))
		{
			Technology tech = disease.GetTechnology(effect.evolveTech);
			if (tech != null && !disease.IsTechEvolved(tech))
			{
				disease.EvolveTech(tech, true);
			}
		}
		List<Technology> evolved = disease.technologies.FindAll(t => disease.IsTechEvolved(t));
		List<Technology> open = disease.technologies.FindAll(t => !disease.IsTechEvolved(t) && (effect.randomTech == null || Array.IndexOf(effect.randomTech, t.id) >= 0));
		if (effect.evolveRandomTech && open.Count > 0)
		{
			disease.EvolveTech(open[UnityEngine.Random.Range(0, open.Count)], true);
		}
		if (effect.deEvolveRandomTech && evolved.Count > 0)
		{
			disease.DeEvolveTech(evolved[UnityEngine.Random.Range(0, evolved.Count)], true);
		}
		if (effect.setFlag != 0)
		{
			disease.genericFlags |= effect.setFlag;
		}
		CallFunction(disease, effect.function, context.country);
	}

	/// <summary>Runs each effect on its target: the value (Val, FieldVal, Random or Parameter) with the op.</summary>
	public static void ApplyEffects(ParameterEffect[] effects, Context context)
	{
		if (effects == null)
		{
			return;
		}
		foreach (ParameterEffect effect in effects)
		{
			object target = context.GetTarget(effect.target, null);
			if (target != null && !string.IsNullOrEmpty(effect.fieldName))
			{
				object current = ParameterCondition.GetMember(target, effect.fieldName);
				if (current is string)
				{
					SetMember(target, effect.fieldName, effect.val);
				}
				else
				{
					double value;
					if (effect.parameters != null && effect.parameters.Length > 0)
					{
						value = effect.parameters[0].Evaluate(context);
					}
					else if (effect.field != null)
					{
						value = ParameterCondition.ValueOf(effect.field, context);
					}
					else if (effect.random != null)
					{
						value = ParameterCondition.ValueOf(effect.random, context);
					}
					else
					{
						value = ParameterCondition.ToNumber(effect.val);
					}
					SetMember(target, effect.fieldName, ParameterCondition.ParameterEffectApply(effect.op, ParameterCondition.ToNumber(current), value));
				}
			}
			ApplyEffects(effect.effects, context);
		}
	}

	/// <summary>Sets a public field or property by name, converting the value to its type.</summary>
	private static void SetMember(object target, string name, object value)
	{
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
		FieldInfo field = target.GetType().GetField(name, flags);
		PropertyInfo prop = field == null ? target.GetType().GetProperty(name, flags) : null;
		Type type = field != null ? field.FieldType : (prop != null && prop.CanWrite ? prop.PropertyType : null);
		if (type == null)
		{
			Debug.LogWarning("GameEvent: no field " + name + " on " + target.GetType().Name);
			return;
		}
		object converted;
		if (type.IsEnum)
		{
			converted = value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, Convert.ToInt64(value));
		}
		else if (type == typeof(bool))
		{
			converted = ParameterCondition.ToNumber(value) != 0.0;
		}
		else
		{
			converted = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
		if (field != null)
		{
			field.SetValue(target, converted);
		}
		else
		{
			prop.SetValue(target, converted, null);
		}
	}

	/// <summary>Calls a [GameEventFunction] method without parameters (or taking the event's country) by name.</summary>
	private static void CallFunction(object target, string function, Country country)
	{
		if (target == null || string.IsNullOrEmpty(function))
		{
			return;
		}
		MethodInfo method = target.GetType().GetMethod(function, BindingFlags.Public | BindingFlags.Instance);
		if (method == null || method.GetCustomAttributes(typeof(GameEventFunction), true).Length == 0)
		{
			Debug.LogWarning("GameEvent: no event function " + function + " on " + target.GetType().Name);
			return;
		}
		ParameterInfo[] parameters = method.GetParameters();
		method.Invoke(target, parameters.Length == 1 && parameters[0].ParameterType == typeof(Country) ? new object[] { country } : null);
	}
}
