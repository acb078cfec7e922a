// Stand-in for the publisher's WonderSDK Unity package: the project only imports its namespace WonderSDK.UnionSDK.
namespace WonderSDK.UnionSDK
{
    internal static class UnionSDKNamespace { }
}
