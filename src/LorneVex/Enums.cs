/*
 * Named choices for the game scripts: store platform and name for the ads setup, rewarded-video
 * kinds, sound keys and virtual-currency kinds.
 */
namespace LorneVex
{
    public enum StorePlatform
    {
        Android,
        IOS,
        Amazone,
    }

    public enum StoreName
    {
        DSS,
        DTS,
        GU,
        KICK,
        VNG,
        GSS,
    }

    public enum eRewardedVideoType
    {
        NewWorld,
        ExtraResources,
        ResourceOffer,
        DoubleResource,
    }

    public enum SoundsEnum
    {
        Button,
    }

    public enum eVirtualCurrencyType
    {
        Silver,
        Gold,
    }
}
