using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
  public sealed class QualityContext : MWMContextBase
  {
    #region Properties

    public int Quality { get; set; }

    #endregion
  }
}
