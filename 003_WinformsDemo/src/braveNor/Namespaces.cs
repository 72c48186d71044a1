// Namespaces that files import but that hold nothing used.
namespace MWM.File { }
namespace MWM.Trace { }
namespace MWMWinformsExtension { }
