/*
 * Overrides three modes of the default type-to-text converter for the sale period. The overrides
 * read the values, target type and culture that the base Convert stores before it dispatches. The
 * two "mycomputer" modes pass the sale description to StringFormatEmulator as the last element,
 * and "common" returns the sale text directly.
 */
using System;
using CleanMyPC.Converters.ActivationWindows;

namespace CleanMyPC.Converters.ActivationWindow
{
    internal sealed class DiscountActivationTypeToTextConverter : DefaultActivationTypeToTextConverter
    {
        protected override object ProcessMyComputerBefore()
        {
            return StringFormatEmulator.Instance.Convert( 
                new[] {values[0], App.CurrentApp.Locale.PurchaseSaleDescriptionMyComputer}, targetType, null, culture );
        }

        /// <summary>
        /// Keeps the first two binding values, where the before mode keeps only the first.
        /// </summary>
        protected override object ProcessMyComputerAfter()
        {
           return StringFormatEmulator.Instance.Convert(
                new[] { values[0], values[1], App.CurrentApp.Locale.PurchaseSaleDescriptionMyComputer }, targetType, null, culture );
        }

        protected override object ProcessCommon()
        {
            return App.CurrentApp.Locale.PurchaseSaleDescriptionCommon;
        }
    }
}
