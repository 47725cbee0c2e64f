/*
 * Loads a referenced assembly chosen by name prefix and reaches into its types under the
 * "<id>.Saves." namespace by reflection. Through it, callers create instances, call methods, and
 * read properties and static fields.
 */
using System;
using System.Reflection;

public class ReflectionHelper
{
    private string _id;
    private Assembly _assembly;

    public ReflectionHelper(string name)
        : this(name, name)
    { }

    /// <summary>
    /// Takes the first referenced assembly whose full name starts with name. If none matches,
    /// _assembly stays null and FindType throws.
    /// </summary>
    public ReflectionHelper(string name, string id)
    {
        this._id = id;
        foreach (AssemblyName assemblyName in Assembly.GetExecutingAssembly().GetReferencedAssemblies())
        {
            if (assemblyName.FullName.StartsWith(name))
            {
                this._assembly = Assembly.Load(assemblyName);
                break;
            }
        }
    }

    public Type FindType(string name)
    {
        Type type = null;
        // For id "App" and name "Slot.Entry", this looks up "App.Saves.Slot" and then its
        // non-public nested type "Entry". A public nested type is not found and gives null.
        string[] array = name.Split('.');
        type = this._assembly.GetType(this._id + ".Saves." + array[0]);
        for (int index = 1; index < array.Length; ++index)
            type = type.GetNestedType(array[index], BindingFlags.NonPublic);
        return type;
    }

    public object CreateInstance(string name, params object[] args)
    {
        // Each public constructor is tried with args in turn, and the first that does not throw
        // wins. Null is returned if all fail, including when a matching constructor throws by
        // itself.
        ConstructorInfo[] constructors = this.FindType(name).GetConstructors();
        for (int index = 0; index < constructors.Length; ++index)
        {
            ConstructorInfo constructorInfo = constructors[index];
            try
            {
                return constructorInfo.Invoke(args);
            }
            catch
            { }
        }
        return (object)null;
    }

    public object InvokeMethod(object obj, string method, params object[] args)
    {
        return this.InvokeInstanceMethod(obj, method, args);
    }

    public object InvokeInstanceMethod(object obj, string method, object[] args)
    {
        return this.InvokeMethodByName(obj.GetType(), obj, method, args);
    }

    public object InvokeMethodOfType(Type type, object obj, string method, params object[] args)
    {
        return this.InvokeMethodByName(type, obj, method, args);
    }

    public object InvokeMethodByName(Type type, object obj, string method, object[] args)
    {
        // A missing method leads to a NullReferenceException, and an overloaded name to an
        // AmbiguousMatchException.
        return type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(obj, args);
    }

    public object ReadProperty(object obj, string property)
    {
        return this.ReadPropertyOfType(obj.GetType(), obj, property);
    }

    public object ReadPropertyOfType(Type type, object obj, string property)
    {
        return type.GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj, (object[])null);
    }

    public object GetStaticFieldValue(string name, string field)
    {
        // Null is passed as the target, so the field must be static, and GetField without flags
        // sees only public fields.
        return this.FindType(name).GetField(field).GetValue((object)null);
    }
}
