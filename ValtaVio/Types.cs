/* Types.cs
 *
 * Enum definitions for SIP control status types.
 * Namespace: ValtaVio
 */

namespace ValtaVio
{
    // ---------------------------------------------------------------
    // ELineMessage — 16 values (0-15)
    // ---------------------------------------------------------------
    public enum ELineMessage
    {
        /// <summary>
        /// Members are declared from highest to lowest, and the values cover 0 through 15 with no
        /// gaps. An uninitialized field or default(ELineMessage) is EMessageNull, because it is the
        /// zero member.
        /// </summary>
        EMessageCallNotApproved = 15,
        EMessageCommandExecuted = 14,
        EMessageBothPartiesEngagedXCipher = 13,
        EMessageRemotePartyDisengagedXCipher = 12,
        EMessageRemotePartyEngagedXCipher = 11,
        EMessageNeitherPartyEngagedXCipher = 10,
        EMessageCallReferForwardNotify = 9,
        EMessageCallError = 8,
        EMessageReorder = 7,
        EMessageBusy = 6,
        EMessageBeingForwarded = 5,
        EMessageHungUp = 4,
        EMessageIgnoringIncomingCall = 3,
        EMessageCallFowarded = 2,
        EMessageForwardingToVoiceMail = 1,
        EMessageNull = 0
    }

    // ---------------------------------------------------------------
    // ENATMode — 15 values (0-14)
    // ---------------------------------------------------------------
    public enum ENATMode
    {
        /// <summary>
        /// The values are not in numeric order. 10 through 13 sit between 4 and 0, and 14 comes
        /// first, but together the members still cover every value from 0 to 14 exactly once.
        /// </summary>
        ENotDiscoveredNAT = 14,
        EXTunnelsWithRTP = 9,
        EXTunnelsWithoutRTP = 8,
        EBlockedNAT = 7,
        ESymmetricFirewall = 6,
        ERestrictedFirewall = 5,
        /// <summary>
        /// Each single-mapped-port firewall or NAT variant uses a value from 10 to 13 rather than
        /// one next to its related member. Code that compares ranges of ENATMode values therefore
        /// cannot assume names that look related are numerically adjacent.
        /// </summary>
        EPortRestrictedSingleMappedPortSymmetricFirewall = 13,
        ESingleMappedPortSymmetricFirewall = 12,
        ESymmetricNAT = 4,
        EPortRestrictedSingleMappedPortSymmetricNAT = 11,
        ESingleMappedPortSymmetricNAT = 10,
        EPortRestrictedConeNAT = 3,
        ERestrictedConeNAT = 2,
        EFullConeNAT = 1,
        EOpenIP = 0
    }

    // ---------------------------------------------------------------
    // ERegistration — 6 values (0-5)
    // ---------------------------------------------------------------
    public enum ERegistration
    {
        /// <summary>
        /// The three failure members occupy the contiguous values 3 to 5. ERegisterUnknown is 0, so
        /// a freshly defaulted field reads as unknown rather than registered.
        /// </summary>
        ERegisterFailedTimeout = 5,
        ERegisterFailedError = 4,
        ERegisterFailedProxyNotFound = 3,
        ERegistered = 2,
        ERegistering = 1,
        ERegisterUnknown = 0
    }

    // ---------------------------------------------------------------
    // ERegistryValueType — 4 values (0-3)
    // ---------------------------------------------------------------
    public enum ERegistryValueType
    {
        /// <summary>
        /// EDWORD is the zero member and so is the default. An unset value type behaves as EDWORD,
        /// not as EString.
        /// </summary>
        EDeleteValue = 3,
        EPassword = 2,
        EString = 1,
        EDWORD = 0
    }

    // ---------------------------------------------------------------
    // EReloadSettingsType — 5 values (0-4)
    // ---------------------------------------------------------------
    public enum EReloadSettingsType
    {
        /// <summary>
        /// EMenu is 3 and EXVox is 4, so declaration order differs from numeric order. Casting an
        /// int outside 0 to 4 yields an unnamed value that Enum.IsDefined rejects.
        /// </summary>
        EMenu = 3,
        EXVox = 4,
        EXTunnels = 2,
        EProxy = 1,
        EGeneral = 0
    }

    // ---------------------------------------------------------------
    // ESIPAudioState — 7 values (0-6)
    // ---------------------------------------------------------------
    public enum ESIPAudioState
    {
        /// <summary>
        /// Only EAudioNoProblem is 0. Every nonzero value names a failure, and an unset field
        /// defaults to no problem.
        /// </summary>
        EAudioUnsupported = 6,
        EAudioBadFormat = 5,
        EAudioNoMemory = 4,
        EAudioNoDriver = 3,
        EAudioBadDevice = 2,
        EAudioDeviceInUse = 1,
        EAudioNoProblem = 0
    }

    // ---------------------------------------------------------------
    // ESIPConnectionState — 25 values (0-24)
    // ---------------------------------------------------------------
    public enum ESIPConnectionState
    {
        /// <summary>
        /// Values run from EUnused at 0 to EHungUp at 24 with none skipped. Casting any int in that
        /// range gives a named state, and EUnused is the default.
        /// </summary>
        EHungUp = 24,
        EHangingUp = 23,
        EBusyHangingUp = 22,
        EReorder = 21,
        EBusy = 20,
        EForwardingToAnsweringMachine = 19,
        EOnHold = 18,
        EPlacingOnHold = 17,
        EEstablished = 16,
        EReestablishing = 15,
        EAnswering = 14,
        EQueued = 13,
        EForwarding = 12,
        ERinging = 11,
        ETryingSessionProgress = 10,
        ETrying = 9,
        EConnecting = 8,
        EPredialRTPReady = 7,
        EPredial = 6,
        EIncoming = 5,
        EPreincomingRTPReady = 4,
        EPreincoming = 3,
        EDialToneDigitDialed = 2,
        EDialTone = 1,
        EUnused = 0
    }

    // ---------------------------------------------------------------
    // ESIPDTMFTones — 12 values (0-11)
    // ---------------------------------------------------------------
    public enum ESIPDTMFTones
    {
        EDTMF_Hash = 11,
        /// <summary>
        /// Digits 0 to 9 equal their own numeric value, so (ESIPDTMFTones)7 is EDTMF_7. Star is 10
        /// and Hash is 11, just past the digits.
        /// </summary>
        EDTMF_0 = 0,
        EDTMF_Star = 10,
        EDTMF_9 = 9,
        EDTMF_8 = 8,
        EDTMF_7 = 7,
        EDTMF_6 = 6,
        EDTMF_5 = 5,
        EDTMF_4 = 4,
        EDTMF_3 = 3,
        EDTMF_2 = 2,
        EDTMF_1 = 1
    }

    // ---------------------------------------------------------------
    // ESecureMode — 3 values (0-2)
    // ---------------------------------------------------------------
    public enum ESecureMode
    {
        /// <summary>
        /// ENotSecure is 0, so an unset value reads as not secure.
        /// </summary>
        EEngagedSecure = 2,
        EEngagingSecure = 1,
        ENotSecure = 0
    }

    // ---------------------------------------------------------------
    // EXTunnelsConnect — 3 values (0-2)
    // ---------------------------------------------------------------
    public enum EXTunnelsConnect
    {
        /// <summary>
        /// EXTunnelsNotEngaged is 0 and therefore the default. The connecting and connected members
        /// are 1 and 2.
        /// </summary>
        EXTunnelsConnected = 2,
        EXTunnelsConnecting = 1,
        EXTunnelsNotEngaged = 0
    }
}
