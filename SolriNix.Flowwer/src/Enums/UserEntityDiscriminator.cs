/*
 * User is the default zero value; ApiToken and CompanyMail follow as 1 and 2.
 */
namespace SolriNix.Flowwer.Enums;

public enum UserEntityDiscriminator
{
    User = 0,
    ApiToken = 1,

    CompanyMail = 2,
}
