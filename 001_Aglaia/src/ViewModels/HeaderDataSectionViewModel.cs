/*
 * Exposes the injected LM63 object to the header data view for binding.
 */
using IESNA;
using Prism.Mvvm;

namespace Aglaia.ViewModels
{
    public class HeaderDataSectionViewModel: BindableBase
    {
        public LM63 LM63 { get; set; }
        public HeaderDataSectionViewModel(LM63 lm63)
        {
            LM63 = lm63;
        }
    }
}
