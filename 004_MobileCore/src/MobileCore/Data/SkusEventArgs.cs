/*
 * Event arguments carrying a list of SkuModel options, assigned only through the constructor.
 */
using System;
using System.Collections.Generic;
namespace MobileCore.Data
{
    public class SkusEventArgs : EventArgs
    {
        public List<SkuModel> Skus { get; private set; }
        public SkusEventArgs(List<SkuModel> skus)
        {
            Skus = skus;
        }
    }
}
