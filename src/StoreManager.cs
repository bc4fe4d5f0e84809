/*
 * Handles in-app purchases through the Billing API and shows a rotating wait indicator while a
 * purchase is pending. Start requests the product list from NPSettings, and
 * DidFinishProductsRequestEvent replaces it with the store's localized list, after which
 * getProductPrice can answer. Each purchase or restore shows the indicator until a transaction or
 * error event arrives, and DidReceiveTransactionInfoEvent turns verified transactions into game
 * state through GameData and GameManager. The object survives scene loads, and instance finds it
 * but never creates it.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class StoreManager : MonoBehaviour {

	public static StoreManager _instance;
	public static string OMI_BOMBS_1 = "omi_bombs_1";
	public static string OMI_THEMES_TILES = "omi_themes_tiles";
	private BillingProduct[] products;
	/// <summary>
	/// Set only when the store returns a non-null product list; until then every price reads as
	/// empty.
	/// </summary>
	private bool  productRequestFinished;
	
	public GameObject wait;
	private bool anim = false;
	

	
	public static bool isActive {
		get { return _instance != null; }
	}

	public static StoreManager instance {
		get {
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(StoreManager)) as StoreManager;
			}
			
			return _instance;
		}
	}

	
	void  OnEnable() { 
		// Registering for events
		Billing.DidFinishProductsRequestEvent += DidFinishProductsRequestEvent; 
		Billing.DidReceiveTransactionInfoEvent += DidReceiveTransactionInfoEvent; 
	} 
     	 
	void  OnDisable() 
	{ 
		// Un-Registering for events
		Billing.DidFinishProductsRequestEvent -= DidFinishProductsRequestEvent; 
		Billing.DidReceiveTransactionInfoEvent -= DidReceiveTransactionInfoEvent; 
	} 

	void Awake() {
		
		DontDestroyOnLoad(gameObject);
		
	}
	
	/// <summary>
	/// Degrees added about z on each frame while anim is set, so the spin speed follows the frame
	/// rate.
	/// </summary>
	private Vector3 vrot = new Vector3(0.0f, 0.0f, -10.0f);
	
	// Update is called once per frame
	void Update () {
		
		if (anim) {
			
			wait.transform.Rotate(vrot);
			
		}
		
	}
	
	// Use this for initialization
	void Start () {
		
		
		products = NPSettings.Billing.Products;
		
		NPBinding.Billing.RequestForBillingProducts(products);
		
		anim = false;
		
		// wait must be assigned, because Start and every wait call use it.
		wait.SetActive(false);
		
	}
	
	public bool IsProductPurchased (string _productIdentifier)
	{ 
		return NPBinding.Billing.IsProductPurchased(_productIdentifier); 
	} 
	
	public void Purchase_OMI_BOMBS_1() 
	{ 
		
		startWait();
		
		NPBinding.Billing.BuyProduct(OMI_BOMBS_1); 
	} 
	public void Purchase_OMI_THEMES_TILES() 
	{ 

		
		startWait();
		
		NPBinding.Billing.BuyProduct(OMI_THEMES_TILES); 
	} 
	
	public void Restore() {
		
		startWait();
		
		NPBinding.Billing.RestoreCompletedTransactions();
		
	}
	
	public void startWait () {
		
		anim = true;
		
		wait.SetActive(true);
		
	}
	
	public void stopWait () {
		
		anim = false;
		
		wait.SetActive(false);
		
	}
	
	public void BuyBombs(int nr) {
		
		GameData.bombs += nr;
		GameManager.instance.OnBombsBuy();
		
	}
	
	public void BuyThemes() {
		
		GameData.buyThemes = true;
		GameManager.instance.OnThemesBuy();
		
	}
	
	public void RefundedThemes() {
		
		GameData.buyThemes = false;
		GameManager.instance.OnThemesRefunded();
		
	}
	
	/// <summary>
	/// Returns the localized price of the product matching SKU, or an empty string before the
	/// product request finishes or when no product matches.
	/// </summary>
	public string getProductPrice(string SKU) {
		
		if (productRequestFinished) {

			foreach(BillingProduct _product in products) 
			{ 

				if(_product.ProductIdentifier == SKU) { 

					return _product.LocalizedPrice; 

				} 
			}
			
		}
		
		return string.Empty;
		
	}
	
	private void DidFinishProductsRequestEvent(BillingProduct[] regProductsList, string _error) {
		
		if (regProductsList != null)
		{ 
			productRequestFinished = true;
			products = regProductsList;
		}
		
	}
	
	private void DidReceiveTransactionInfoEvent(BillingTransaction[] _transactionList,string _error) { 
		
		if(_transactionList != null) { 
			
			// stopWait runs for each transaction, so a batch from a restore hides the indicator at
			// the first one.
			foreach(BillingTransaction _transaction in _transactionList) { 
				
				stopWait();
				
				if (_transaction.VerificationState == eBillingTransactionVerificationState.FAILED) {
					
					
					
				}
				
				if(_transaction.TransactionState == eBillingTransactionState.FAILED) { 
			
					
				} 
				
				if(_transaction.TransactionState == eBillingTransactionState.RESTORED) { 
					
				} 
				
				// Each verified transaction for the bombs product adds 100 bombs, whatever its
				// TransactionState.
				if (_transaction.ProductIdentifier == OMI_BOMBS_1 ) {
					
					if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS) {
						
						BuyBombs(100);
						
					}
					
				}
				
				if (_transaction.ProductIdentifier == OMI_THEMES_TILES ) {
					
					if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS) {
						
						// A verified refund of the themes product revokes it, and any other
						// verified state grants it.
						if(_transaction.TransactionState == eBillingTransactionState.REFUNDED) {
							
							RefundedThemes();
							
						} else {
							
							BuyThemes();
							
						}
						
						
					}
					
				}
				
				
			} 
		} 
		
		// An error hides the indicator even when no transactions came with it.
		if (_error != null) {
			
			stopWait();
			
		}
	} 


}
