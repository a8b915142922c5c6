using UnityEngine;
namespace PRIDALIN
{
    /// <summary>
    /// UnitySerializer seperates the properties of InApp
    /// as every platform has different properties,
    /// and differenct string separators too.
    /// This class unifies the properties of all the supported
    ///  platforms
    /// </summary>
    public class PRIDALINInAppProduct
    {
        /// <summary>
        /// ID is compared exactly with the purchase SKU. isConsumable decides whether a purchase is
        /// consumed at once.
        /// </summary>
        public string ID;
        public string priceInDollars;
        public bool isConsumable = false;
    }
}
