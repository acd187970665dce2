/*
 * Defines the enumerations for sign-in flow, PIN form mode, sharing scope and calling positions.
 */
using Xamarin.Forms;

namespace AreaBook
{
    public enum LoginContext
    {
        Initial,
        SignOut,
        Sync,
        Pin,
        ForceSync
    }

    /// <summary>
    /// PinForm picks its fields from this: Create hides the enter-PIN field, SignIn hides the
    /// create and confirm fields, and Reset shows all three plus Cancel.
    /// </summary>
    public enum PinContext
    {
        Create,
        Reset,
        SignIn
    }

    public enum PermissionLevel
    {
        JustMe,
        Bishopric,
        WardCouncil,
        AllWardCouncilPresidencies
    }

    public enum Position
    {
        /// <summary>
        /// Members carry explicit, non-sequential numbers, so reordering them is harmless but
        /// changing a value alters what an int casts to.
        /// </summary>
        Bishop = 4,
        BishopFirst = 54, BishopSecond = 55, WardClerk = 56, ExecutiveSecretary = 57, MembershipClerk = 787,
        HPGroupLeader = 133, HPGroupFirst = 134, HPGroupSecond = 135, HPGroupSecretary = 136,
        EQPresident = 138, EQPresFirst = 139, EQPresSecond = 140, EQPresSecretary = 141,
        RSPresident = 143, RSPresFirst = 144, RSPresSecond = 145, RSPresSecretary = 146,
        YMPresident = 158, YMPresFirst = 159, YMPresSecond = 160, YMPresSecretary = 161,
        YWPresident = 183, YWPresFirst = 184, YWPresSecond = 185, YWPresSecretary = 186,
        SSPresident = 204, SSPresFirst = 205, SSPresSecond = 206, SSPresSecretary = 207,
        PMPresident = 210, PMPresFirst = 211, PMPresSecond = 212, PMPresSecretary = 213,
        MissionLeader = 221
    }
}
