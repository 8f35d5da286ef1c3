/*
 * Lists every action set by querying set indices 1, 2, 3 and so on until ExecuteActionGet throws.
 * Any exception ends the loop, and the sets read so far are returned; none at all if index 1
 * already fails.
 */
using System;
using System.Collections.Generic;
using PhotoTestTool2.Properties;
using Photoshop;

namespace PhotoTestTool2;

public class PsActionManager
{
    public List<PsActionSet> GetActions(Application app)
    {
        var result = new List<PsActionSet>();
        var setIndex = 1;

        while (true)
        {
            var arDesc = PS.CreateActionReference();
            arDesc.PutIndex(app.CharIDToTypeID("ASet"), setIndex);

            ActionDescriptor aset_desc;
            try
            {
                aset_desc = app.ExecuteActionGet(arDesc);
            }
            catch (Exception)
            {
                break;
            }

            result.Add(PsActionSet.FromDescriptor(aset_desc));
            setIndex++;
        }

        return result;
    }
}
