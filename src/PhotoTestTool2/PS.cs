/*
 * Static facade that forwards every Photoshop application, action and option-object creation call
 * to a single IPhotoshopFactory. The only state is that factory, held in a static field.
 * InitFactory must therefore run before any other member, and calling it again switches every
 * later call to the new factory.
 */
using Photoshop;
using PhotoshopInterop;

namespace PhotoTestTool2;

/// <summary>
/// PhotoShop Application wrapper, makes all PhotoshopInterop types available from PhotoTestTool2 assembly
/// </summary>
public static class PS
{
    /// <summary>
    /// Null until InitFactory is called, so any member used before then fails with a
    /// NullReferenceException.
    /// </summary>
    private static IPhotoshopFactory factory = null!;

    public static void InitFactory(IPhotoshopFactory factory)
    {
        // Replaces the factory for every later call, including the helpers such as
        // CreateActionReference that PsActionManager and PsActionSet use.
        PS.factory = factory;
    }
    
    /// <inheritdoc cref="IPhotoshopFactory.IsConcurrentReadsSupported"/>
    public static bool IsConcurrentReadsSupported => factory.IsConcurrentReadsSupported;

    /// <inheritdoc cref="IPhotoshopFactory.AllInstancesCanBeCreated"/>
    public static bool AllInstancesCanBeCreated() => factory.AllInstancesCanBeCreated();

    /// <inheritdoc cref="IPhotoshopFactory.CreateApplication"/>
    public static Application CreateApplication() => factory.CreateApplication();

    /// <inheritdoc cref="IPhotoshopFactory.RecreateApplication"/>
    public static Application RecreateApplication() => factory.RecreateApplication();

    /// <inheritdoc cref="IPhotoshopFactory.TeardownApplication"/>
    public static bool TeardownApplication(Application application) => factory.TeardownApplication(application);

    /// <inheritdoc cref="Photoshop.ApplicationClass.CreateActionList()"/>
    public static ActionList CreateActionList() => factory.CreateActionList();

    /// <inheritdoc cref="Photoshop.ApplicationClass.CreateActionReference()"/>
    public static ActionReference CreateActionReference() => factory.CreateActionReference();

    /// <inheritdoc cref="Photoshop.ApplicationClass.CreateActionDescriptor()"/>
    public static ActionDescriptor CreateActionDescriptor() => factory.CreateActionDescriptor();

    /// <inheritdoc cref="Photoshop.ApplicationClass.CreateRGBColor()"/>
    public static RGBColor CreateRGBColor() => factory.CreateRGBColor();

    /// <inheritdoc cref="Photoshop.ApplicationClass.CreateBMPSaveOptions()"/>
    public static BMPSaveOptions CreateBMPSaveOptions() => factory.CreateBMPSaveOptions();

    /// <inheritdoc cref="Photoshop.ApplicationClass.CreatePNGSaveOptions()"/>
    public static PNGSaveOptions CreatePNGSaveOptions() => factory.CreatePNGSaveOptions();

    /// <inheritdoc cref="Photoshop.ApplicationClass.CreateSolidColor()"/>
    public static SolidColor CreateSolidColor() => factory.CreateSolidColor();
}
