// Stands in for Photoshop's type library (COM, namespace Photoshop): the interfaces that appear only in
// the signatures of members Photoshop.Impl implements and the project never calls.
namespace Photoshop
{
    /// <summary>
    /// Memberless here, unlike the Photoshop type library's interfaces of these names, which have
    /// members.
    /// </summary>
    public interface Channel { }
    public interface Channels { }
    public interface CMYKColor { }
    public interface CountItems { }
    public interface DocumentInfo { }
    public interface HistoryState { }
    public interface HistoryStates { }
    public interface HSBColor { }
    public interface LabColor { }
    public interface LayerComps { }
    public interface MeasurementLog { }
    public interface MeasurementScale { }
    public interface Notifiers { }
    public interface TextFonts { }
    public interface TextItem { }
}
