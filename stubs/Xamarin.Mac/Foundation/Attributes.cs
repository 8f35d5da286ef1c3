// Stand-in for Xamarin.Mac's Foundation attributes: [Register], [Export], [Action], [Outlet], [Preserve].
// The stand-in reads them by reflection: [Register] names classes for nibs, [Export]/[Action] name the
// selectors and keys that key-value coding, bindings, target/action and delegates dispatch on.
namespace Foundation;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
public sealed class RegisterAttribute : Attribute
{
    public RegisterAttribute() { }
    public RegisterAttribute(string name) => Name = name;
    public RegisterAttribute(string name, bool isWrapper) : this(name) => IsWrapper = isWrapper;
    public string? Name { get; set; }
    /// <summary>
    /// Xamarin.Mac's RegisterAttribute also has a SkipRegistration property, which this stub lacks,
    /// so code that sets it does not compile against this stub.
    /// </summary>
    public bool IsWrapper { get; set; }
}

public enum ArgumentSemantic { None = -1, Assign = 0, Copy = 1, Retain = 2, Weak = 3, Strong = Retain, UnsafeUnretained = Assign }

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Interface, AllowMultiple = true)]
public class ExportAttribute : Attribute
{
    public ExportAttribute() { }
    public ExportAttribute(string? selector) => Selector = selector;
    public ExportAttribute(string? selector, ArgumentSemantic semantic) : this(selector) => ArgumentSemantic = semantic;
    public string? Selector { get; set; }
    public ArgumentSemantic ArgumentSemantic { get; set; } = ArgumentSemantic.None;
    public bool IsVariadic { get; set; }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class ActionAttribute : ExportAttribute
{
    public ActionAttribute() { }
    public ActionAttribute(string selector) : base(selector) { }
}

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public sealed class OutletAttribute : Attribute
{
    public OutletAttribute() { }
    public OutletAttribute(string name) => Name = name;
    public string? Name { get; set; }
}

[AttributeUsage(AttributeTargets.All)]
public sealed class PreserveAttribute : Attribute
{
    public bool AllMembers;
    public bool Conditional;
}
