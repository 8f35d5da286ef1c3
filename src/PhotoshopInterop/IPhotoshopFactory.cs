/*
 * Declares a factory for Photoshop Application instances and for helper scripting objects such as
 * action descriptors, colors and save options. Application lifetimes go through CreateApplication,
 * RecreateApplication and TeardownApplication.
 */
using Photoshop;

namespace PhotoshopInterop;

public interface IPhotoshopFactory
{
    bool AllInstancesCanBeCreated();

    bool IsConcurrentReadsSupported
    {
        get;
    }

    Application CreateApplication();

    Application RecreateApplication();

    bool TeardownApplication(Application application);

    ActionList CreateActionList();
    ActionReference CreateActionReference();
    ActionDescriptor CreateActionDescriptor();
    RGBColor CreateRGBColor();

    BMPSaveOptions CreateBMPSaveOptions();
    PNGSaveOptions CreatePNGSaveOptions();
    SolidColor CreateSolidColor();
}
