// Namespaces that files import but that hold nothing used.
namespace BRAROTIA.Common.Async { }
namespace BRAROTIA.BraveNor.Clients { }
namespace BRAROTIA.BraveNor.Server { }
namespace BRAROTIA.BraveNor.Messages { }
namespace MWM.Service { }
