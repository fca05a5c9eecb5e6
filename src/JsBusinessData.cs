/*
 * Groups one named business config: its ad settings, IAP store data and hint prices.
 */
using Spine;

public class JsBusinessData
{
    public string ConfigName;//名称
    public JsUserConfigADs ConfigADs;//商店广告CTR
    public JsIapStore ConfigStoreData;//商店
    public JsConfigHint ConfigHintPrice;
}
