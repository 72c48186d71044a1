using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
  public sealed class QualityContext : BRAROTIAContextBase
  {
    #region Properties

    public int Quality { get; set; }

    #endregion
  }
}
