/*
 * Reads names and attributes from enum values by reflection: each helper turns the value's
 * ToString into the public static field of the same name and inspects that field's attributes.
 * GetDescription relies on GetDescriptionOrNull for a DescriptionAttribute text and falls back to
 * a type-qualified name. GetCustomAttribute and GetDescriptor return the first attribute of a
 * requested type, and GetAllDescriptor returns every Descriptor.
 */
namespace System
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Reflection;
    
    public static class EnumExtensions
    {
        static public string Name<T>(this T value)
        {
            // Enum.GetName throws ArgumentException when T is not an enum, and returns null for a
            // value that has no named member.
            return Enum.GetName(typeof(T), value);
        }
        
		static public string GetDescription<T>(this T value)
           where T : struct, IConvertible
        {
		    string Result = GetDescriptionOrNull(value);          
            if (Result != null)
            {
                return Result;
            }

            // Sample result would be like this -> eFoodType.Meat
            return string.Format("{0}.{1}", typeof(T).Name, value.ToString());
        }

        static public string GetDescriptionOrNull<T>(this T value)
           where T : struct, IConvertible
        {
            string Result = null;

            // value.ToString() must name a public static field; an undefined value has none and
            // gives null.
            FieldInfo Field = typeof(T).GetField(value.ToString(), BindingFlags.Static | BindingFlags.Public);
            // A combined flags value also gives null here, because its ToString joins several
            // names with commas.
            if (Field == null)
            {
                return Result;
            }

            // Only a DescriptionAttribute declared on the field itself counts, since inherit is
            // false.
            DescriptionAttribute DescriptionAttr = (DescriptionAttribute)
		    Attribute.GetCustomAttribute(
				        Field,
				            typeof(DescriptionAttribute), false);
            if (DescriptionAttr != null)
            {
                Result = DescriptionAttr.Description;
            }

            return Result;
        }

        static public S GetCustomAttribute<T, S>(this T value)
           where T : struct, IConvertible
           where S : Attribute
        {
            // Unlike GetDescriptionOrNull, an undefined value passes a null field to
            // GetCustomAttributes, which throws ArgumentNullException.
            Attribute[] Attributes =
            Attribute.GetCustomAttributes(
		        typeof(T).GetField(
		            value.ToString(),
				    BindingFlags.Static | BindingFlags.Public),
			        typeof(Attribute), false);

            foreach (Attribute attribute in Attributes)
            {
                // All attributes are fetched, and the first one of type S is returned, or null if
                // there is none.
                if (attribute is S)
                {
                    return (S)attribute;
                }
            }

            return null;
        }

        static public System.ComponentModel.Descriptor GetDescriptor<EnumType>(this EnumType value)
            where EnumType : struct, IConvertible
        {
            Attribute[] Attributes =
            Attribute.GetCustomAttributes(
                        typeof(EnumType).GetField(value.ToString(),
                                                BindingFlags.Static | BindingFlags.Public),
                        typeof(Attribute), false);

            foreach (Attribute attribute in Attributes)
            {
                // Several Descriptors may sit on one member; this returns only the first one that
                // GetCustomAttributes lists.
                if (attribute is System.ComponentModel.Descriptor)
                {
                    return attribute as System.ComponentModel.Descriptor;
                }
            }

            return null;
        }

        static public List<System.ComponentModel.Descriptor> GetAllDescriptor<EnumType>(this EnumType value)
            where EnumType : struct, IConvertible
        {
            // Inherited attributes are included here; other attributes on the member are left out.
            Attribute[] Attributes =
            Attribute.GetCustomAttributes(
                        typeof(EnumType).GetField(value.ToString(),
                                                BindingFlags.Static | BindingFlags.Public),
                        typeof(System.ComponentModel.Descriptor), true);

            // The cast always holds because GetCustomAttributes was filtered to Descriptor.
            List<System.ComponentModel.Descriptor> Result =
                 new List<System.ComponentModel.Descriptor>(Attributes.Length);
            foreach (Attribute attribute in Attributes)
            {
                Result.Add((System.ComponentModel.Descriptor)attribute);
            }

            return Result;
        }
    }
}
