using System;
using System.ComponentModel;
using System.Reflection;

public static class EnumUtils {
	/// <summary>
	/// The value's [Description] text, or its name when it has none.
	/// </summary>
	public static string stringValueOf(Enum value) {
		FieldInfo field = value.GetType().GetField(value.ToString());
		DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
		return attributes.Length > 0 ? attributes[0].Description : value.ToString();
	}
}
