/*
 * Declares plain data types that describe ad requests: an ad category enum, a template type enum,
 * and value structs that bundle unit IDs, categories, alert texts and supported templates.
 * MTGOfferWallInfo nests an MTGOfferWallAlertTips, and MTGNativeInfo nests an array of
 * MTGTemplate.
 */
using System;
using UnityEngine;
//adcategory
[Serializable]
public enum MTGAdCategory
{
    MTGAD_CATEGORY_ALL = 0,  //* 商店分类：推荐应用 */
    MTGAD_CATEGORY_GAME = 1,  //* 商店分类：推荐游戏 */
    MTGAD_CATEGORY_APP = 2,  //* 商店分类：推荐APP */
}

//template type
public enum MTGAdTemplateType
{
    //大图模板：本模板必须带有大图和ICON，ICON位于左上角，标题文字位于图片下方，若在某个展示位置中使用大图模板但被转换为小图展示，请按照小图模板规则处理
    MTGAD_TEMPLATE_BIG_IMAGE = 2,
    //图标模板：本模板为正方形模板，必须带有ICON、标题和按钮，标题和按钮位于ICON右侧，若在某个展示位置中使用图标模板，请按照大图模式中的大卡片模式进行显示
    MTGAD_TEMPLATE_ONLY_ICON = 3,
}
/// <summary>
/// Pairs a template type with a count, and the Serializable attribute lets it appear inside
/// serialized arrays.
/// </summary>
[Serializable]
public struct MTGTemplate
{
    public MTGAdTemplateType templateType;
    public int adsNum;
};

public struct MTGInterstitialVideoInfo
{
    public string adUnitId;
};
public struct MTGInterActiveInfo
{
    public string adUnitId;
};
public struct MTGInterstitialInfo
{
    public string adUnitId;
    public MTGAdCategory adCategory;
};
public struct MTGOfferWallAlertTips
{
    public string leftButtonTitle;
    public string rightButtonTitle;
    public string alertContent;
};
public struct MTGOfferWallInfo
{
    public string adUnitId;
    public string userId;
    public MTGOfferWallAlertTips alertTips;
    public MTGAdCategory adCategory;
};
public struct MTGNativeInfo
{
    public string adUnitId;
    public string fb_placement_id;
    public bool autoCacheImage;
    public MTGAdCategory adCategory;
    /// <summary>
    /// Structs are value types, so copying MTGNativeInfo copies only this array reference and both
    /// copies share the same elements; the field stays null until it is assigned.
    /// </summary>
    public MTGTemplate[] supportedTemplate;
};
