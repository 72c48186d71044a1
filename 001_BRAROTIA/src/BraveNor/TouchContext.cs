namespace BRAROTIA.BraveNor
{
  public sealed class TouchContext
  {
    #region Methods

    #endregion
  }
}
