/*
 * One action inside a PsActionSet. Its name comes from the descriptor, or is "<unset>" when the
 * key is absent. DoAction runs it on an Application by action name and parent set name.
 */
using Photoshop;

namespace PhotoTestTool2;

[System.Diagnostics.DebuggerDisplay("PsAction {Name}")]
public class PsAction
{
    public string Name { get; }
    public PsActionSet Parent { get; }

    public static PsAction FromDescriptor(ActionDescriptor desc, PsActionSet parent)
    {
        var name = "<unset>";
        var key = desc.Application.CharIDToTypeID("Nm  ");
        if (desc.HasKey(key))
        {
            name = desc.GetString(key);
        }

        return new PsAction(name, parent);
    }

    private PsAction(string name, PsActionSet parent)
    {
        Name = name;
        Parent = parent;
    }

    public void DoAction(Application app)
    {
        // Looks the action up by both names, so two actions with the same name in one set cannot
        // be told apart here.
        app.DoAction(Name, Parent.Name);
    }
}
