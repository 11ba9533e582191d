/*
 * Purpose of a verification code, written to JSON as tokens; Phone is an alias of BindAccount (2)
 * and shares its _VBA token.
 */
namespace Dravalix.MWKShareLib
{
    public enum VerificationCodeType
    {
        [JsonFx.Json.JsonName("_VCA")]
        CreateAccount = 0,
        [JsonFx.Json.JsonName("_VRP")]
        ResetPassword = 1,
        [JsonFx.Json.JsonName("_VBA")]
        BindAccount = 2,
        [JsonFx.Json.JsonName("_VBA")]
        Phone = BindAccount,
    }
}
