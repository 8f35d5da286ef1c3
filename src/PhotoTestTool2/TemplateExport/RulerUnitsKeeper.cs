/*
 * Temporarily switches Photoshop's ruler units. The constructor saves the current setting and
 * applies the new one, and Dispose puts the saved value back once, so it belongs in a using block
 * around unit-sensitive calls.
 */
using System;
using Photoshop;

namespace PhotoTestTool2.TemplateExport;

public class RulerUnitsKeeper : IDisposable {
    private readonly Application app;
    private readonly PsUnits originalUnits;
    private bool disposed;

    public RulerUnitsKeeper(Application app, PsUnits units) {
        this.app = app;
        originalUnits = app.Preferences.RulerUnits;
        app.Preferences.RulerUnits = units;
    }

    private void Dispose(bool disposing) {
        if (disposed) {
            return;
        }

        if (disposing) {
            app.Preferences.RulerUnits = originalUnits;
        }

        disposed = true;
    }

    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
