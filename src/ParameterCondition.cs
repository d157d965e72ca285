using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;

/// <summary>
/// A condition (or a term of an expression) of a scenario event, read from the event XML: a
/// &lt;Cond Op="..."&gt; (or &lt;Parameter&gt;) element holding its arguments in order, each a
/// FieldVal, Random, LiteralVal, TechVal, EventVal or a nested Cond. The arguments are folded
/// left to right with Op: arithmetic ops give a number, comparisons 1 (true) or 0 (false); with
/// NONE the value is the first argument's. A condition holds when its value is not 0.
/// </summary>
public partial class ParameterCondition
{
	/// <summary>How a term combines with the next: arithmetic, or a comparison.</summary>
	public enum ECombinationOp
	{
		NONE,
		MULTIPLY,
		DIVIDE,
		PLUS,
		MINUS,
		EQUALS,
		LESS_THAN,
		GREATER_THAN,
		LESS_THAN_OR_EQUAL,
		GREATER_THAN_OR_EQUAL,
		NOT_EQUAL
	}

	[XmlAttribute("Op")]
	public ECombinationOp op = ECombinationOp.NONE;

	[XmlElement("FieldVal", typeof(FieldVal))]
	[XmlElement("Random", typeof(RandomVal))]
	[XmlElement("LiteralVal", typeof(LiteralVal))]
	[XmlElement("TechVal", typeof(TechVal))]
	[XmlElement("EventVal", typeof(EventVal))]
	[XmlElement("Cond", typeof(ParameterCondition))]
	public object[] arguments;

	/// <summary>True when the value is not 0 (a condition without arguments holds).</summary>
	public bool IsTrue(GameEvent.Context context)
	{
		if (arguments == null || arguments.Length == 0)
		{
			return true;
		}
		return Evaluate(context) != 0.0;
	}

	public double Evaluate(GameEvent.Context context)
	{
		if (arguments == null || arguments.Length == 0)
		{
			return 0.0;
		}
		double value = ValueOf(arguments[0], context);
		if (op == ECombinationOp.NONE)
		{
			return value;
		}
		for (int i = 1; i < arguments.Length; i++)
		{
			value = Combine(op, value, ValueOf(arguments[i], context));
		}
		return value;
	}

	public static double Combine(ECombinationOp op, double a, double b)
	{
		switch (op)
		{
		case ECombinationOp.MULTIPLY: return a * b;
		case ECombinationOp.DIVIDE: return b != 0.0 ? a / b : 0.0;
		case ECombinationOp.PLUS: return a + b;
		case ECombinationOp.MINUS: return a - b;
		case ECombinationOp.EQUALS: return Math.Abs(a - b) < 1e-9 ? 1.0 : 0.0;
		case ECombinationOp.LESS_THAN: return a < b ? 1.0 : 0.0;
		case ECombinationOp.GREATER_THAN: return a > b ? 1.0 : 0.0;
		case ECombinationOp.LESS_THAN_OR_EQUAL: return a <= b ? 1.0 : 0.0;
		case ECombinationOp.GREATER_THAN_OR_EQUAL: return a >= b ? 1.0 : 0.0;
		case ECombinationOp.NOT_EQUAL: return Math.Abs(a - b) >= 1e-9 ? 1.0 : 0.0;
		default: return b;
		}
	}

	/// <summary>The number an argument stands for in the context.</summary>
	public static double ValueOf(object argument, GameEvent.Context context)
	{
		ParameterCondition condition = argument as ParameterCondition;
		if (condition != null)
		{
			return condition.Evaluate(context);
		}
		LiteralVal literal = argument as LiteralVal;
		if (literal != null)
		{
			return ToNumber(literal.val);
		}
		RandomVal random = argument as RandomVal;
		if (random != null)
		{
			return random.isFloat ? (double)UnityEngine.Random.Range(random.min, random.max) : UnityEngine.Random.Range((int)random.min, (int)random.max + 1);
		}
		TechVal tech = argument as TechVal;
		if (tech != null)
		{
			bool evolved = context.disease != null && context.disease.IsTechEvolved(tech.techID);
			return evolved == tech.triggered ? 1.0 : 0.0;
		}
		EventVal eventVal = argument as EventVal;
		if (eventVal != null)
		{
			bool fired = context.HasFired(eventVal.eventID);
			return fired == eventVal.triggered ? 1.0 : 0.0;
		}
		FieldVal field = argument as FieldVal;
		if (field != null)
		{
			return ValueOf(field, context);
		}
		return 0.0;
	}

	/// <summary>
	/// A field's value: the member named by Field on the Target object (a Reference names another
	/// country by id), then Op with Val and with each nested Random and FieldVal in turn.
	/// </summary>
	private static double ValueOf(FieldVal field, GameEvent.Context context)
	{
		object target = context.GetTarget(field.target, field.reference);
		double value = ToNumber(GetMember(target, field.fieldName));
		if (!string.IsNullOrEmpty(field.val))
		{
			value = ParameterEffectApply(field.op, value, ToNumber(field.val));
		}
		if (field.randoms != null)
		{
			foreach (RandomVal random in field.randoms)
			{
				value = ParameterEffectApply(field.op, value, ValueOf(random, context));
			}
		}
		if (field.fields != null)
		{
			foreach (FieldVal inner in field.fields)
			{
				value = ParameterEffectApply(field.op, value, ValueOf(inner, context));
			}
		}
		return value;
	}

	/// <summary>An effect operator applied to a current value (SET gives the new one).</summary>
	public static double ParameterEffectApply(ParameterEffect.EOperator op, double current, double value)
	{
		switch (op)
		{
		case ParameterEffect.EOperator.PLUS: return current + value;
		case ParameterEffect.EOperator.MINUS: return current - value;
		case ParameterEffect.EOperator.TIMES: return current * value;
		case ParameterEffect.EOperator.DIVIDED_BY: return value != 0.0 ? current / value : current;
		default: return value;
		}
	}

	/// <summary>A public field or property of the object by name (case ignored); null when there is none.</summary>
	public static object GetMember(object target, string name)
	{
		if (target == null || string.IsNullOrEmpty(name))
		{
			return null;
		}
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
		FieldInfo fieldInfo = target.GetType().GetField(name, flags);
		if (fieldInfo != null)
		{
			return fieldInfo.GetValue(target);
		}
		PropertyInfo propInfo = target.GetType().GetProperty(name, flags);
		return (propInfo != null && propInfo.CanRead) ? propInfo.GetValue(target, null) : null;
	}

	/// <summary>Numbers, bools (1/0) and enums (their number) as a double; anything else is 0.</summary>
	public static double ToNumber(object value)
	{
		if (value == null)
		{
			return 0.0;
		}
		if (value is bool)
		{
			return (bool)value ? 1.0 : 0.0;
		}
		if (value is Enum)
		{
			return Convert.ToDouble(Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}
		string text = value as string;
		if (text != null)
		{
			double number;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return number;
			}
			bool flag;
			return bool.TryParse(text, out flag) && flag ? 1.0 : 0.0;
		}
		try
		{
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			return 0.0;
		}
	}
}
