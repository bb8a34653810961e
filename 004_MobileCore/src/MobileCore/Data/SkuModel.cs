/*
 * Describes one purchasable option with id, length, price strings and a best-deal flag; only
 * Selected notifies on change, so toggling it updates bindings.
 */
namespace MobileCore.Data
{
    public class SkuModel : BaseReactiveModel
    {
        private bool selected;
        public string Id { get; set; }
        public string Length { get; set; }
        public string LengthPeriod { get; set; }
        public string Price { get; set; }
        public string PricePerMonth { get; set; }
        public bool BestDeal { get; set; }
        public bool Selected
        {
            get => selected;
            set
            {
                SetProperty(ref selected, value);
            }
        }
    }
}
