/*
 * Finds one assembly among those referenced by the running program and reaches into it by
 * reflection to build instances, call methods, and read properties and static fields by name. The
 * constructor picks the assembly once and stores a namespace prefix. FindType turns a dotted path
 * into a type under that prefix, and CreateInstance and GetStaticField build on it. The invoke and
 * property helpers take their type from the caller or the instance, and they also reach non-public
 * instance members.
 */
using System;
using System.Reflection;

public class AssemblyInvoker {
    string assemblyName;
    Assembly referencedAssembly;

    public AssemblyInvoker(string path)
        : this(path, path) {

    }
    /// <summary>
    /// Scans the executing assembly's references in order and loads the first whose full name
    /// begins with path. A full name starts with the simple name, so the prefix "Foo" also matches
    /// "FooBar". If nothing matches, referencedAssembly stays null.
    /// </summary>
    public AssemblyInvoker(string path, string assemblyName) {
        this.assemblyName = assemblyName;

        referencedAssembly = null;

        foreach (AssemblyName ass in Assembly.GetExecutingAssembly().GetReferencedAssemblies()) {
            if (ass.FullName.StartsWith(path)) {
                referencedAssembly = Assembly.Load(ass);
                break;
            }

        }
    }
    public Type FindType(string path) {
        string[] pathFragments = path.Split('.');

        Type type = null;
        if (pathFragments.Length > 0) {
            // The first fragment is a top-level type, with assemblyName used as its namespace. For
            // assemblyName "App" and path "Outer.Inner", this loads "App.Outer" and then the
            // nested "Inner". Each later fragment is searched with NonPublic alone, so every
            // nested level must be non-public.
            type = referencedAssembly.GetType(assemblyName + "." + pathFragments[0]);

            for (int i = 1; i < pathFragments.Length; i++) {
                type = type.GetNestedType(pathFragments[i], BindingFlags.NonPublic);
            }
        }
        return type;
    }
    public object CreateInstance(string type, params object[] args) {
        Type t = this.FindType(type);

        // Constructors are tried in the order reflection returns them. Any exception, whether from
        // a mismatched argument list or thrown by the constructor itself, moves on to the next
        // one, and null means none succeeded.
        foreach (var method in t.GetConstructors()) {
            try {
                return method.Invoke(args);
            } catch {
                continue;
            }
        }

        return null;

    }
    public object InvokeOn(object instance, string methodName, params object[] args) {
        return this.InvokeWith(instance, methodName, args);
    }
    public object InvokeWith(object instance, string methodName, object[] args) {
        // Uses the runtime type, which does not expose private methods declared on a base class.
        // InvokeMethodOnType covers that case by taking the declaring type directly.
        return this.InvokeMethodInfo(instance.GetType(), instance, methodName, args);
    }
    public object InvokeMethodOnType(Type type, object instance, string methodName, params object[] args) {
        return this.InvokeMethodInfo(type, instance, methodName, args);
    }
    public object InvokeMethodInfo(Type type, object instance, string methodName, object[] args) {
        // The name must identify a single method, because GetMethod throws when the name is
        // overloaded.
        MethodInfo mi = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        return mi.Invoke(instance, args);
    }
    public object GetPropertyValue(object instance, string propertyName) {
        return this.GetPropertyValueOf(instance.GetType(), instance, propertyName);
    }
    public object GetPropertyValueOf(Type type, object instance, string propertyName) {
        PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        return pi.GetValue(instance, null);
    }
    public object GetStaticField(string type, string fieldname) {
        Type t = this.FindType(type);
        // Default binding finds only public fields, and the null target requires the field to be
        // static.
        FieldInfo fi = t.GetField(fieldname);

        return fi.GetValue(null);
    }
}
