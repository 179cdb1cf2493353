/*
 * Copies string settings into an object's public instance fields that carry
 * SettingInjectAttribute, turning each string into the field's type with the TypeDescriptor
 * converter in ToType. One Inject overload sets a single field chosen by name, while the other
 * walks every marked field and takes its value from the SecurityElement attribute of the same
 * name.
 */
using System.Security;
using System.Reflection;
using System.ComponentModel;

[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class SettingInjectAttribute : System.Attribute
{
}

public class SettingInject
{
	/// <summary>
	/// The call throws when the type's converter cannot read the string, for example "abc" for an
	/// int field, and both Inject overloads let that exception propagate.
	/// </summary>
	public static object ToType(System.Type type, string value)
	{
        TypeConverter converter = TypeDescriptor.GetConverter(type);
        return converter.ConvertFromString(value);
	}

    /// <summary>
    /// Returns true only after setting a marked field whose name matches exactly. A null object, a
    /// null value, or an unknown or unmarked name gives false.
    /// </summary>
    public static bool Inject(object obj, string fieldName, string value)
    {
        if (obj == null)
        {
            return false;
        }

        System.Type type = obj.GetType();

        FieldInfo[] fs = type.GetFields(BindingFlags.Instance | BindingFlags.Public);

        foreach (FieldInfo f in fs)
        {
            object[] attrs = f.GetCustomAttributes(typeof(SettingInjectAttribute), true);
            if (attrs != null && attrs.Length == 1)
            {
                if (fieldName == f.Name && value != null)
                {
                    f.SetValue(obj, ToType(f.FieldType, value));
                    return true;
                }
            }
        }
        return false;
    }

	public static void Inject(object obj, SecurityElement element)
	{
		if(element == null)
        {
			return;
        }

		System.Type type = obj.GetType();

		FieldInfo[] fs = type.GetFields(BindingFlags.Instance | BindingFlags.Public);

		foreach(FieldInfo f in fs)
		{
			object[] attrs = f.GetCustomAttributes(typeof(SettingInjectAttribute), true);
			if(attrs != null && attrs.Length == 1)
			{
				// A marked field whose name is absent from the element's attributes keeps its
				// current value.
				string value = element.Attribute(f.Name);
				if(value != null)
				{
					f.SetValue(obj, ToType(f.FieldType, value));
				}
			}
		}

		PropertyInfo[] ps = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
		
		foreach(PropertyInfo p in ps)
		{
			object[] attrs = p.GetCustomAttributes(typeof(SettingInjectAttribute), true);
			if( attrs != null && attrs.Length == 1)
			{
			}
		}
	}
}
