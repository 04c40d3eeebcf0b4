/*
 * Turns completed in-app purchase products into the server's pack identifiers and reports them
 * through NetworkManager.MarketPurchase. Cur2Purchase forwards a pack id unchanged.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreManager : MonoBehaviour
{
    NetworkManager networkManager;

    // Start is called before the first frame update
    void Start()
    {
        networkManager = NetworkManager.instance;
    }

    public void Fulfill(Product product)
    {
        // A null product is ignored.
        if(product != null)
        {
            switch(product.definition.id)
            {
              case "football_clash_pack_a":
                  networkManager.MarketPurchase("pack-a");
                  break;

              case "football_clash_pack_b":
                  networkManager.MarketPurchase("pack-b");
                  break;
              
              case "football_clash_pack_c":
                  networkManager.MarketPurchase("pack-c");
                  break;

              case "football_clash_pack_d":
                  networkManager.MarketPurchase("pack-d");
                  break;

              default:
                  // Unrecognized product ids are only logged, and nothing is sent to the server.
                  Debug.Log(string.Format("Produto não encontrado \"{0}\"", product.definition.id));
                  break;
            }
        }
    }

    public void Cur2Purchase(string packID)
    {
       networkManager.MarketPurchase(packID);
    }
}
