/*
 * Sets up Unity IAP in Start with two products: the one-time senior unlock and a repeatable tip.
 * It keeps the store controller once OnInitialized delivers it. Buttons call OnPurchaseClicked or
 * OnRewardBtnClicked, both of which go through buyProduct. The result comes back in
 * ProcessPurchase or OnPurchaseFailed, and each outcome is reported with an AlertContainer. Only a
 * completed unlock purchase sets SettingParas.isSeniorAccount.
 */
using InterfaceClass;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 应用内购买：一次性解锁高级功能(打开与保存)，以及可重复的打赏。
/// 挂在 MainScene 和 GameScene 的 GameManager 物体上
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// 一次购买，永久使用
    /// </summary>
    public const string seniorAccountId = "senior_account";

    /// <summary>
    /// 打赏，可重复购买
    /// </summary>
    public const string rewardId = "reward";

    /// <summary>
    /// 商店初始化成功后才有值
    /// </summary>
    private IStoreController storeController;

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // NonConsumable means the store records the unlock as owned for good, while Consumable
        // lets the tip be bought again and again.
        builder.AddProduct(seniorAccountId, ProductType.NonConsumable);
        builder.AddProduct(rewardId, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// 购买高级功能
    /// </summary>
    public void OnPurchaseClicked()
    {
        buyProduct(seniorAccountId);
    }

    /// <summary>
    /// 打赏
    /// </summary>
    public void OnRewardBtnClicked()
    {
        buyProduct(rewardId);
    }

    void buyProduct(string productId)
    {
        // Before initialization succeeds, or for good if it failed, a purchase only shows the red
        // warning.
        if (storeController == null)
        {
            new AlertContainer("商店暂不可用，请稍后再试", true);
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    #region IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // storeController 保持为空，购买时提示商店不可用
    }

    /// <summary>
    /// 购买完成；只有解锁商品的完成购买才开启高级账号
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (e.purchasedProduct.definition.id == seniorAccountId)
        {
            SettingParas.isSeniorAccount = true;
            new AlertContainer("购买成功，感谢您的支持");
        }
        else if (e.purchasedProduct.definition.id == rewardId)
        {
            new AlertContainer("打赏成功，感谢您的支持");
        }
        // Complete is returned for every product id, including unknown ones, so the store treats
        // each purchase as processed and won't deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        new AlertContainer("购买未完成", true);
    }
    #endregion
}
