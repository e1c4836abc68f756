/*
 * Offers every Edition enum value as a choice, alongside the shared LM63.
 */
using IESNA;
using Prism.Mvvm;
using System;

namespace Aglaia.ViewModels;
public class EditionSectionViewModel : BindableBase
{
  public LM63 LM63 { get; private set; }

  public Edition[] EditionSource { get; set; } = (Edition[])Enum.GetValues(typeof(Edition));

  public EditionSectionViewModel(LM63 lm63)
  {
    LM63 = lm63;
  }
}
