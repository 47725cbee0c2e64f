using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Loads a library that the program carries inside itself as a manifest resource named after the
/// library's file ("Name.dll"), when the runtime can't find it beside the program.
/// </summary>
public static class ResourceAssemblyResolver
{
    public static void AttachResolveHandler()
    {
        AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
    }

    private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
        string fileName = new AssemblyName(args.Name).Name + ".dll";
        Assembly program = Assembly.GetExecutingAssembly();
        foreach (string name in program.GetManifestResourceNames())
        {
            if (name.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
            {
                using (Stream stream = program.GetManifestResourceStream(name))
                using (MemoryStream bytes = new MemoryStream())
                {
                    stream.CopyTo(bytes);
                    return Assembly.Load(bytes.ToArray());
                }
            }
        }
        return null;
    }
}
