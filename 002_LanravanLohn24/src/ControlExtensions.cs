/*
 * Adds a reflection-based Clone for Windows Forms controls. It creates a new T with its
 * parameterless constructor, then copies each writable public instance property from the source.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Lanravan.Lohn24;

public static class ControlExtensions
{
    public static T Clone<T>(this T controlToClone) where T : Control
    {
        // Properties come from the static type T rather than the runtime type, so a subclass
        // passed as its base type comes back as the base type.
        PropertyInfo[] controlProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        T instance = Activator.CreateInstance<T>();

        foreach (PropertyInfo propInfo in controlProperties)
        {
            if (propInfo.CanWrite)
            {
                if (propInfo.Name != "WindowTarget")
                {
                    // The value that was read is assigned directly, so nothing is deep-copied
                    // here.
                    propInfo.SetValue(instance, propInfo.GetValue(controlToClone, null), null);
                }
            }
        }

        return instance;
    }
}
