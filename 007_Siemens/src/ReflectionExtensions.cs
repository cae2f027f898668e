using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Siemens.Collaboration.Net;

/// <summary>
/// Reflection helpers on members and types.
/// </summary>
public static class ReflectionExtensions
{
    public static bool IsExtensionMethod(this MethodInfo method) => method.IsDefined(typeof(ExtensionAttribute), false);

    /// <summary>
    /// The type a member gives when read: field or property type, method return type.
    /// </summary>
    public static Type ReturnType(this MemberInfo member) => member switch
    {
        FieldInfo field => field.FieldType,
        PropertyInfo property => property.PropertyType,
        MethodInfo method => method.ReturnType,
        EventInfo eventInfo => eventInfo.EventHandlerType,
        _ => throw Api.Create.Exception("The member '{0}' has no return type.", member.Name),
    };

    /// <summary>
    /// A field that is neither readonly nor const, or a property with a setter.
    /// </summary>
    public static bool IsWritable(this MemberInfo member) => member switch
    {
        FieldInfo field => !field.IsInitOnly && !field.IsLiteral,
        PropertyInfo property => property.CanWrite,
        _ => false,
    };

    /// <summary>
    /// Reads a field or property of the instance, or calls a method on it; an extension method
    /// gets the instance as its first argument.
    /// </summary>
    public static object GetValue(this MemberInfo member, object instance, params object[] arguments) => member switch
    {
        FieldInfo field => field.GetValue(instance),
        PropertyInfo property => property.GetValue(instance, arguments.Length == 0 ? null : arguments),
        MethodInfo method when method.IsExtensionMethod() => method.Invoke(null, new[] { instance }.Concat(arguments).ToArray()),
        MethodInfo method => method.Invoke(instance, arguments),
        _ => throw Api.Create.Exception("The value of member '{0}' cannot be read.", member.Name),
    };

    /// <summary>
    /// The base types of the type, the nearest first, up to object.
    /// </summary>
    public static IEnumerable<Type> BaseTypes(this Type type)
    {
        for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
        {
            yield return baseType;
        }
    }

    /// <summary>
    /// The name of the requested assembly.
    /// </summary>
    public static AssemblyName AssemblyName(this ResolveEventArgs args) => new AssemblyName(args.Name);

    /// <summary>
    /// The name of the assembly in the file, read without loading it; CodeBase is the file's URI.
    /// </summary>
    public static AssemblyName AssemblyName(this FileInfo file) => System.Reflection.AssemblyName.GetAssemblyName(file.FullName);

    /// <summary>
    /// Loads the assembly from the file Name.dll in the directory (and below when asked) whose version
    /// is the requested one (any version when none is requested); null when there is none.
    /// </summary>
    public static Assembly? ResolveFrom(this AssemblyName assemblyName, DirectoryInfo directory, bool searchSubDirectories = true)
    {
        if (!directory.Exists) return null;
        var file = directory.GetFiles(assemblyName.Name + ".dll",
                searchSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
            .FirstOrDefault(f => assemblyName.Version is null || f.AssemblyName().Version == assemblyName.Version);
        return file is null ? null : Assembly.LoadFrom(file.FullName);
    }
}
