/*
 * Builds an action set from its descriptor. The name falls back to "<unset>", and the actions are
 * read one by one through separate ExecuteActionGet queries. The list fills only inside
 * FromDescriptor and is exposed read-only.
 */
using System.Collections.Generic;
using Photoshop;

namespace PhotoTestTool2;

[System.Diagnostics.DebuggerDisplay("PsActionsSet {Name}")]
public class PsActionSet
{
    public string Name { get; }

    public IReadOnlyList<PsAction> Actions => actions;

    public static PsActionSet FromDescriptor(ActionDescriptor desc)
    {
        var app = desc.Application;
        var name = "<unset>";
        var key = app.CharIDToTypeID("Nm  ");
        if (desc.HasKey(key))
        {
            name = desc.GetString(key);
        }

        var result = new PsActionSet(name);

        var childKey = app.CharIDToTypeID("ItmI");
        var childCountKey = app.CharIDToTypeID("NmbC");
        // If either the child count key or the index key is missing, the set is returned with no
        // actions.
        if (desc.HasKey(childCountKey) && desc.HasKey(childKey))
        {
            var childCount = desc.GetInteger(childCountKey);
            var aset_index = desc.GetInteger(childKey);
            result.ReadChildren(app, childCount, aset_index);
        }

        return result;
    }

    private readonly List<PsAction> actions = [];

    private PsActionSet(string name)
    {
        Name = name;
    }

    private void ReadChildren(Application app, int numberOfChildren, int setIndex)
    {
        // Indices are 1-based and inclusive; a count of 3 queries actions 1, 2 and 3. Each
        // reference pairs the action index with the set index, and an exception from any query
        // propagates out of FromDescriptor.
        for (var actionIndex = 1; actionIndex <= numberOfChildren; actionIndex++)
        {
            var arDesc = PS.CreateActionReference();
            arDesc.PutIndex(app.CharIDToTypeID("Actn"), actionIndex);
            arDesc.PutIndex(app.CharIDToTypeID("ASet"), setIndex);

            var action = PsAction.FromDescriptor(app.ExecuteActionGet(arDesc), this);
            actions.Add(action);
        }
    }
}
