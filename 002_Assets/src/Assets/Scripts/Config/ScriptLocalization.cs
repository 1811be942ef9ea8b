/*
 * Exposes localization terms as static string properties, grouped into nested static classes that
 * mirror each term's category path. Each getter holds no state: it passes one fixed key, plus the
 * same two trailing arguments, to ScriptLocalization.Get and returns whatever that call produces.
 * A nested class name joins path segments with underscores, so Input_Gameplay serves keys that
 * begin with Input/Gameplay/. Nothing here depends on call order, because no field is read or
 * written. Every property read is a fresh lookup.
 */
namespace I2.Loc
{
    public static partial class ScriptLocalization
    {
        public static partial class HUD
        {
            public static string PoliceLevelRaised
            {
                // Nothing is cached in this class, so each read of this property calls Get again.
                // A caller that stores the returned string keeps the text as it was at the moment
                // of reading. It will not pick up a later change in what Get returns for the same
                // key unless it reads the property again.
                get
                {
                    // The key is the category path and the term name joined by slashes: class HUD
                    // plus PoliceLevelRaised gives HUD/PoliceLevelRaised. Only the literal takes
                    // part in the lookup; the property name does not. Renaming the property
                    // therefore leaves the key intact, while editing the literal points the getter
                    // at a different term.
                    return ScriptLocalization.Get("HUD/PoliceLevelRaised", false, 0);
                }
            }

            /// <summary>
            /// The name ends in Format, but this getter fills nothing in. Any placeholders in the
            /// stored text come back exactly as stored, and inserting values into them is up to the
            /// caller. The same holds for every Format-suffixed accessor in this file, since none
            /// of them takes arguments.
            /// </summary>
            public static string PunishmentTextFormat
            {
                get
                {
                    // All getters pass the same literal trailing arguments, false and 0, so every
                    // lookup here shares one set of options. If a single term needs different
                    // handling, change the arguments in that getter alone; editing the pattern
                    // file-wide changes the behaviour of every term.
                    return ScriptLocalization.Get("HUD/PunishmentTextFormat", false, 0);
                }
            }

            /// <summary>
            /// Despite its name, this property is typed string and comes from the same text lookup
            /// as every other accessor here. Any use of the returned value to find or show an image
            /// is work the caller does with that string.
            /// </summary>
            public static string RemainingSprite
            {
                get
                {
                    return ScriptLocalization.Get("HUD/RemainingSprite", false, 0);
                }
            }

            /// <summary>
            /// This property and ReplaceWeaponPromptM_K below read two separate keys that differ
            /// only in their suffix. Choosing the controller text or the other variant is the
            /// caller's decision, because no accessor here inspects the active input device.
            /// </summary>
            public static string ReplaceWeaponPromptCtlr
            {
                get
                {
                    return ScriptLocalization.Get("HUD/ReplaceWeaponPromptCtlr", false, 0);
                }
            }

            public static string ReplaceWeaponPromptM_K
            {
                get
                {
                    // The key contains an ampersand, which a C# identifier cannot hold. The
                    // property is therefore spelled M_K while the literal keeps M&K. A text search
                    // for the key will not find the property name, and the reverse also fails, so
                    // both must be changed together if the term is renamed.
                    return ScriptLocalization.Get("HUD/ReplaceWeaponPromptM&K", false, 0);
                }
            }

            public static string RiderDeathMiscFormat
            {
                get
                {
                    // RiderDeathMiscFormat and RiderDeathZoneFormat below are independent keys. A
                    // translation that exists for one says nothing about whether the other has
                    // one, because each getter performs its own lookup.
                    return ScriptLocalization.Get("HUD/RiderDeathMiscFormat", false, 0);
                }
            }

            public static string RiderDeathZoneFormat
            {
                get
                {
                    return ScriptLocalization.Get("HUD/RiderDeathZoneFormat", false, 0);
                }
            }

            public static string RiderDefeatCrashFormat
            {
                get
                {
                    // The RiderDeath and RiderDefeat properties are four distinct keys directly
                    // under HUD/. Picking the one that fits an event happens outside these
                    // getters, which take no parameters and so cannot branch on anything.
                    return ScriptLocalization.Get("HUD/RiderDefeatCrashFormat", false, 0);
                }
            }

            public static string RiderDefeatNeutralFormat
            {
                get
                {
                    return ScriptLocalization.Get("HUD/RiderDefeatNeutralFormat", false, 0);
                }
            }

            public static string TargetEscaped
            {
                get
                {
                    return ScriptLocalization.Get("HUD/TargetEscaped", false, 0);
                }
            }

            public static string TargetKilled
            {
                get
                {
                    return ScriptLocalization.Get("HUD/TargetKilled", false, 0);
                }
            }

            public static string TooFarFromTrack
            {
                get
                {
                    return ScriptLocalization.Get("HUD/TooFarFromTrack", false, 0);
                }
            }

            /// <summary>
            /// Here the underscore belongs to the term name itself, giving the key
            /// HUD/Tutorial_CriticalStrike. That is not under the HUD/Tutorial/ path served by
            /// HUD_Tutorial. Moving the property into that class would also mean changing the
            /// literal to HUD/Tutorial/CriticalStrike and having a term with that name.
            /// </summary>
            public static string Tutorial_CriticalStrike
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial_CriticalStrike", false, 0);
                }
            }

            public static string WeaponAcquiredMessage
            {
                get
                {
                    return ScriptLocalization.Get("HUD/WeaponAcquiredMessage", false, 0);
                }
            }
        }

        /// <summary>
        /// Class names cannot contain slashes, so each path separator becomes an underscore:
        /// HUD_KickPlayerVote serves keys under HUD/KickPlayerVote/. This class is a sibling of
        /// HUD, not nested inside it. Callers therefore write
        /// ScriptLocalization.HUD_KickPlayerVote.Yes, not HUD.KickPlayerVote.Yes.
        /// </summary>
        public static class HUD_KickPlayerVote
        {
            public static string KickPlayerVotesNeeded
            {
                get
                {
                    // Trace of the key: the class path HUD_KickPlayerVote becomes
                    // HUD/KickPlayerVote, and the term name follows one more slash. That gives
                    // HUD/KickPlayerVote/KickPlayerVotesNeeded, which uses the plural Votes,
                    // unlike KickPlayerVoteTitle below.
                    return ScriptLocalization.Get("HUD/KickPlayerVote/KickPlayerVotesNeeded", false, 0);
                }
            }

            public static string KickPlayerVoteTitle
            {
                get
                {
                    return ScriptLocalization.Get("HUD/KickPlayerVote/KickPlayerVoteTitle", false, 0);
                }
            }

            public static string No
            {
                get
                {
                    // This No and the Yes below are the vote panel's own terms.
                    // Input_Gameplay.KickPlayerVoteNo and KickPlayerVoteYes are different keys
                    // under Input/Gameplay/. Editing the translations of one pair leaves the other
                    // pair unchanged.
                    return ScriptLocalization.Get("HUD/KickPlayerVote/No", false, 0);
                }
            }

            public static string Yes
            {
                get
                {
                    return ScriptLocalization.Get("HUD/KickPlayerVote/Yes", false, 0);
                }
            }
        }

        /// <summary>
        /// Keys live under HUD/Multiplayer/. Some names carry a Msg suffix and others do not, for
        /// example RiderCrashedMsg beside YouCrashed. The suffix is part of each key, so the names
        /// cannot be made uniform without changing the literals and the terms they refer to.
        /// </summary>
        public static class HUD_Multiplayer
        {
            public static string PlayerArrived
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/PlayerArrived", false, 0);
                }
            }

            public static string PlayerKicked
            {
                get
                {
                    // Like every getter here, this returns exactly what Get returns for its key,
                    // including whatever Get yields when the key has no entry. No fallback text is
                    // added at this level, so a missing term reaches callers as Get's own result.
                    return ScriptLocalization.Get("HUD/Multiplayer/PlayerKicked", false, 0);
                }
            }

            public static string PlayerLeft
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/PlayerLeft", false, 0);
                }
            }

            public static string PressTToChat
            {
                get
                {
                    // The letter T is fixed in both the property name and the key. The accessor
                    // reads no input binding, so the returned text does not follow any rebinding
                    // of the chat control. Keeping it accurate depends entirely on the stored
                    // translation.
                    return ScriptLocalization.Get("HUD/Multiplayer/PressTToChat", false, 0);
                }
            }

            public static string RiderBustedMsg
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/RiderBustedMsg", false, 0);
                }
            }

            public static string RiderCrashedMsg
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/RiderCrashedMsg", false, 0);
                }
            }

            public static string RiderExplodedMsg
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/RiderExplodedMsg", false, 0);
                }
            }

            public static string RiderFinished
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/RiderFinished", false, 0);
                }
            }

            public static string RiderKilledMsg
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/RiderKilledMsg", false, 0);
                }
            }

            public static string TooLateUneven
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/TooLateUneven", false, 0);
                }
            }

            public static string YouBlownUp
            {
                get
                {
                    // YouBlownUp and YouExploded further down are separate keys, and neither
                    // getter refers to the other. If the two are meant to read alike, both term
                    // entries must be kept in step by hand.
                    return ScriptLocalization.Get("HUD/Multiplayer/YouBlownUp", false, 0);
                }
            }

            public static string YouBustedMsg
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/YouBustedMsg", false, 0);
                }
            }

            public static string YouCrashed
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/YouCrashed", false, 0);
                }
            }

            public static string YouDiedMsg
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/YouDiedMsg", false, 0);
                }
            }

            public static string YouExploded
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/YouExploded", false, 0);
                }
            }

            public static string YouKilled
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/YouKilled", false, 0);
                }
            }

            public static string YouKnocked
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Multiplayer/YouKnocked", false, 0);
                }
            }
        }

        /// <summary>
        /// Keys live under HUD/Tutorial/. Most names here end in Format, and as with HUD's Format
        /// terms, any placeholders come back unfilled. NitroToBoost, SwordsOnHelmet and
        /// SwordsOnPowershield lack the suffix but are fetched in exactly the same way.
        /// </summary>
        public static class HUD_Tutorial
        {
            public static string DeflectFormat
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/DeflectFormat", false, 0);
                }
            }

            /// <summary>
            /// The property name and the key share the spelling GrabFormaat, so a search for
            /// GrabFormat finds neither. Renaming only the property breaks its callers at compile
            /// time. Renaming only the literal silently sends the lookup to a different term.
            /// </summary>
            public static string GrabFormaat
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/GrabFormaat", false, 0);
                }
            }

            public static string HandBrakeFormat
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/HandBrakeFormat", false, 0);
                }
            }

            public static string JumpJetsFormat
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/JumpJetsFormat", false, 0);
                }
            }

            public static string NitroFormat
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/NitroFormat", false, 0);
                }
            }

            /// <summary>
            /// NitroToBoost and NitroFormat above are fetched with separate keys. Nothing in this
            /// class picks between them, so the caller decides which text fits the moment.
            /// </summary>
            public static string NitroToBoost
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/NitroToBoost", false, 0);
                }
            }

            public static string ShootGunFormat
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/ShootGunFormat", false, 0);
                }
            }

            public static string SwordsOnHelmet
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/SwordsOnHelmet", false, 0);
                }
            }

            public static string SwordsOnPowershield
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/SwordsOnPowershield", false, 0);
                }
            }

            public static string WeaponSelectControllerFormat
            {
                get
                {
                    // WeaponSelectControllerFormat and WeaponSelectFormat below form a controller
                    // and default pair, like HUD's ReplaceWeaponPrompt pair. Both keys are always
                    // available, and callers choose between them.
                    return ScriptLocalization.Get("HUD/Tutorial/WeaponSelectControllerFormat", false, 0);
                }
            }

            public static string WeaponSelectFormat
            {
                get
                {
                    return ScriptLocalization.Get("HUD/Tutorial/WeaponSelectFormat", false, 0);
                }
            }
        }

        /// <summary>
        /// Inside ScriptLocalization, the simple name Input binds to this nested class before any
        /// imported type of the same name. Code written within ScriptLocalization that needs
        /// another type called Input must qualify that type fully.
        /// </summary>
        public static class Input
        {
            public static string AltGr
            {
                get
                {
                    // Keys here sit one level down: Input/ followed by the term name. The deeper
                    // Input/Button Displays/, Input/Gameplay/ and Input/GUI/ terms are served by
                    // their own classes, not by this one.
                    return ScriptLocalization.Get("Input/AltGr", false, 0);
                }
            }

            public static string Axis
            {
                get
                {
                    return ScriptLocalization.Get("Input/Axis", false, 0);
                }
            }

            public static string CapsLock
            {
                get
                {
                    return ScriptLocalization.Get("Input/CapsLock", false, 0);
                }
            }

            public static string Delete
            {
                get
                {
                    return ScriptLocalization.Get("Input/Delete", false, 0);
                }
            }

            public static string End
            {
                get
                {
                    return ScriptLocalization.Get("Input/End", false, 0);
                }
            }

            public static string Escape
            {
                get
                {
                    return ScriptLocalization.Get("Input/Escape", false, 0);
                }
            }

            public static string Home
            {
                get
                {
                    return ScriptLocalization.Get("Input/Home", false, 0);
                }
            }

            public static string Insert
            {
                get
                {
                    return ScriptLocalization.Get("Input/Insert", false, 0);
                }
            }

            public static string Joystick
            {
                get
                {
                    return ScriptLocalization.Get("Input/Joystick", false, 0);
                }
            }

            public static string Keypad
            {
                get
                {
                    return ScriptLocalization.Get("Input/Keypad", false, 0);
                }
            }

            public static string LeftAlt
            {
                get
                {
                    return ScriptLocalization.Get("Input/LeftAlt", false, 0);
                }
            }

            public static string LeftCommand
            {
                get
                {
                    return ScriptLocalization.Get("Input/LeftCommand", false, 0);
                }
            }

            public static string LeftControl
            {
                get
                {
                    return ScriptLocalization.Get("Input/LeftControl", false, 0);
                }
            }

            public static string LeftShift
            {
                get
                {
                    return ScriptLocalization.Get("Input/LeftShift", false, 0);
                }
            }

            public static string LeftWindows
            {
                get
                {
                    return ScriptLocalization.Get("Input/LeftWindows", false, 0);
                }
            }

            public static string MouseHorizontal
            {
                get
                {
                    return ScriptLocalization.Get("Input/MouseHorizontal", false, 0);
                }
            }

            public static string MouseVertical
            {
                get
                {
                    return ScriptLocalization.Get("Input/MouseVertical", false, 0);
                }
            }

            public static string NumLock
            {
                get
                {
                    return ScriptLocalization.Get("Input/NumLock", false, 0);
                }
            }

            public static string PageDown
            {
                get
                {
                    return ScriptLocalization.Get("Input/PageDown", false, 0);
                }
            }

            public static string PageUp
            {
                get
                {
                    return ScriptLocalization.Get("Input/PageUp", false, 0);
                }
            }

            public static string Pause
            {
                get
                {
                    // Input.Pause and Input_Gameplay.Pause share a property name but read
                    // different keys, Input/Pause and Input/Gameplay/Pause. The class qualifier is
                    // the only thing that decides which term a caller gets.
                    return ScriptLocalization.Get("Input/Pause", false, 0);
                }
            }

            public static string PrintScreen
            {
                get
                {
                    return ScriptLocalization.Get("Input/PrintScreen", false, 0);
                }
            }

            public static string RightAlt
            {
                get
                {
                    return ScriptLocalization.Get("Input/RightAlt", false, 0);
                }
            }

            public static string RightCommand
            {
                get
                {
                    return ScriptLocalization.Get("Input/RightCommand", false, 0);
                }
            }

            public static string RightControl
            {
                get
                {
                    return ScriptLocalization.Get("Input/RightControl", false, 0);
                }
            }

            public static string RightShift
            {
                get
                {
                    return ScriptLocalization.Get("Input/RightShift", false, 0);
                }
            }

            public static string RightWindows
            {
                get
                {
                    return ScriptLocalization.Get("Input/RightWindows", false, 0);
                }
            }

            public static string ScrollLock
            {
                get
                {
                    return ScriptLocalization.Get("Input/ScrollLock", false, 0);
                }
            }

            public static string Space
            {
                get
                {
                    return ScriptLocalization.Get("Input/Space", false, 0);
                }
            }

            public static string Tab
            {
                get
                {
                    return ScriptLocalization.Get("Input/Tab", false, 0);
                }
            }

            public static string Unassigned
            {
                get
                {
                    return ScriptLocalization.Get("Input/Unassigned", false, 0);
                }
            }
        }

        /// <summary>
        /// The key segment Button Displays contains a space, which an identifier cannot hold, so
        /// the class name uses an underscore there. Input_Button_Displays.A reads Input/Button
        /// Displays/A. The class name has two underscores for two different characters, one for a
        /// slash and one for a space, so the key cannot be rebuilt from the class name
        /// mechanically.
        /// </summary>
        public static class Input_Button_Displays
        {
            public static string A
            {
                get
                {
                    // Each single-letter property here returns the term at Input/Button Displays/
                    // followed by that letter. A, B, X and Y are four independent keys with no
                    // shared lookup.
                    return ScriptLocalization.Get("Input/Button Displays/A", false, 0);
                }
            }

            public static string B
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/B", false, 0);
                }
            }

            public static string Back
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/Back", false, 0);
                }
            }

            public static string DPadDown
            {
                get
                {
                    // The four DPad properties, DPadDown, DPadLeft, DPadRight and DPadUp, are
                    // listed alphabetically, not by direction. A caller mapping a direction value
                    // to one of them needs its own switch, since there is no indexer.
                    return ScriptLocalization.Get("Input/Button Displays/DPadDown", false, 0);
                }
            }

            public static string DPadLeft
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/DPadLeft", false, 0);
                }
            }

            public static string DPadRight
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/DPadRight", false, 0);
                }
            }

            public static string DPadUp
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/DPadUp", false, 0);
                }
            }

            public static string LeftBumper
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/LeftBumper", false, 0);
                }
            }

            public static string LeftStickClick
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/LeftStickClick", false, 0);
                }
            }

            public static string LeftTrigger
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/LeftTrigger", false, 0);
                }
            }

            public static string RightBumper
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/RightBumper", false, 0);
                }
            }

            public static string RightStickClick
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/RightStickClick", false, 0);
                }
            }

            public static string RightTrigger
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/RightTrigger", false, 0);
                }
            }

            public static string Start
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/Start", false, 0);
                }
            }

            public static string X
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/X", false, 0);
                }
            }

            public static string Y
            {
                get
                {
                    return ScriptLocalization.Get("Input/Button Displays/Y", false, 0);
                }
            }
        }

        /// <summary>
        /// Keys live under Input/Gameplay/. The set of properties is a fixed list. A new term needs
        /// a new getter with the matching literal before it can be read through this class.
        /// </summary>
        public static class Input_Gameplay
        {
            public static string AttackLeft
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/AttackLeft", false, 0);
                }
            }

            public static string AttackRight
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/AttackRight", false, 0);
                }
            }

            public static string Brake
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Brake", false, 0);
                }
            }

            public static string CameraHorizontal
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/CameraHorizontal", false, 0);
                }
            }

            public static string CameraVertical
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/CameraVertical", false, 0);
                }
            }

            public static string Crouch
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Crouch", false, 0);
                }
            }

            public static string Deflect
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Deflect", false, 0);
                }
            }

            public static string Fire
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Fire", false, 0);
                }
            }

            public static string Gas
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Gas", false, 0);
                }
            }

            public static string Grab
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Grab", false, 0);
                }
            }

            public static string JumpJets
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/JumpJets", false, 0);
                }
            }

            public static string Kick
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Kick", false, 0);
                }
            }

            public static string KickPlayerVoteNo
            {
                get
                {
                    // The vote-answer terms here are separate from HUD_KickPlayerVote's Yes and
                    // No. These keys sit under Input/Gameplay/, so the two pairs are translated
                    // independently.
                    return ScriptLocalization.Get("Input/Gameplay/KickPlayerVoteNo", false, 0);
                }
            }

            public static string KickPlayerVoteYes
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/KickPlayerVoteYes", false, 0);
                }
            }

            public static string Lookback
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Lookback", false, 0);
                }
            }

            public static string Nitro
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Nitro", false, 0);
                }
            }

            public static string Pause
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Pause", false, 0);
                }
            }

            public static string RecenterCamera
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/RecenterCamera", false, 0);
                }
            }

            public static string Reverse
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/Reverse", false, 0);
                }
            }

            public static string SelectWeaponDown
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/SelectWeaponDown", false, 0);
                }
            }

            public static string SelectWeaponInGroup
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/SelectWeaponInGroup", false, 0);
                }
            }

            public static string SelectWeaponLeft
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/SelectWeaponLeft", false, 0);
                }
            }

            public static string SelectWeaponNext
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/SelectWeaponNext", false, 0);
                }
            }

            public static string SelectWeaponPrevious
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/SelectWeaponPrevious", false, 0);
                }
            }

            public static string SelectWeaponRight
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/SelectWeaponRight", false, 0);
                }
            }

            public static string SelectWeaponUp
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/SelectWeaponUp", false, 0);
                }
            }

            public static string Steering
            {
                get
                {
                    // Steering, SteeringHorizontal and SteeringVertical are three separate keys.
                    // The single Steering term is not assembled from the other two, and the
                    // getters never combine them.
                    return ScriptLocalization.Get("Input/Gameplay/Steering", false, 0);
                }
            }

            public static string SteeringHorizontal
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/SteeringHorizontal", false, 0);
                }
            }

            public static string SteeringVertical
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/SteeringVertical", false, 0);
                }
            }

            public static string ToggleRearviewMirror
            {
                get
                {
                    return ScriptLocalization.Get("Input/Gameplay/ToggleRearviewMirror", false, 0);
                }
            }
        }

        /// <summary>
        /// Keys live under Input/GUI/. The class name keeps GUI in capitals because the key segment
        /// does, and the path match is exact apart from the slash becoming an underscore.
        /// </summary>
        public static class Input_GUI
        {
            public static string Affirmative
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/Affirmative", false, 0);
                }
            }

            public static string ControllerGraphicHeader
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/ControllerGraphicHeader", false, 0);
                }
            }

            public static string Down
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/Down", false, 0);
                }
            }

            public static string Key1
            {
                get
                {
                    // Key1 to Key4 are four numbered properties with no array or indexer behind
                    // them. Code that picks one from a number must switch over these properties.
                    // For example, 3 selects Key3, which reads Input/GUI/Key3, and 5 has no
                    // accessor at all.
                    return ScriptLocalization.Get("Input/GUI/Key1", false, 0);
                }
            }

            public static string Key2
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/Key2", false, 0);
                }
            }

            public static string Key3
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/Key3", false, 0);
                }
            }

            public static string Key4
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/Key4", false, 0);
                }
            }

            public static string KeyA
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/KeyA", false, 0);
                }
            }

            public static string KeyboardGraphicHeader
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/KeyboardGraphicHeader", false, 0);
                }
            }

            public static string KeyCtrl
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/KeyCtrl", false, 0);
                }
            }

            public static string KeyD
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/KeyD", false, 0);
                }
            }

            public static string KeyF
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/KeyF", false, 0);
                }
            }

            public static string KeyQ
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/KeyQ", false, 0);
                }
            }

            public static string KeyS
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/KeyS", false, 0);
                }
            }

            public static string KeyShift
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/KeyShift", false, 0);
                }
            }

            public static string KeyW
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/KeyW", false, 0);
                }
            }

            public static string Left
            {
                get
                {
                    // Left and LeftTab below are different keys, as are Right and RightTab. The
                    // Tab variants are their own terms and are not built by appending anything to
                    // Left or Right.
                    return ScriptLocalization.Get("Input/GUI/Left", false, 0);
                }
            }

            public static string LeftTab
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/LeftTab", false, 0);
                }
            }

            public static string Negative
            {
                get
                {
                    // Negative and SecondaryNegative, like Affirmative and SecondaryAffirmative,
                    // are independent terms. A change to one translation does not carry over to
                    // its partner.
                    return ScriptLocalization.Get("Input/GUI/Negative", false, 0);
                }
            }

            public static string RestoreDefaults
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/RestoreDefaults", false, 0);
                }
            }

            public static string Right
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/Right", false, 0);
                }
            }

            public static string RightTab
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/RightTab", false, 0);
                }
            }

            public static string SecondaryAffirmative
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/SecondaryAffirmative", false, 0);
                }
            }

            public static string SecondaryNegative
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/SecondaryNegative", false, 0);
                }
            }

            public static string Steer
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/Steer", false, 0);
                }
            }

            public static string Unpause
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/Unpause", false, 0);
                }
            }

            public static string Up
            {
                get
                {
                    return ScriptLocalization.Get("Input/GUI/Up", false, 0);
                }
            }
        }

        /// <summary>
        /// Keys live directly under Misc/. This class also has a deeper path, Misc/Ordinal/, which
        /// is served by the separate Misc_Ordinal class, following the same underscore-for-slash
        /// rule.
        /// </summary>
        public static class Misc
        {
            public static string AccessibleInGarage
            {
                get
                {
                    return ScriptLocalization.Get("Misc/AccessibleInGarage", false, 0);
                }
            }

            public static string AccessibleInQuickRace
            {
                get
                {
                    return ScriptLocalization.Get("Misc/AccessibleInQuickRace", false, 0);
                }
            }

            public static string BronzeTrophyName
            {
                get
                {
                    // The three trophy names, BronzeTrophyName, GoldTrophyName and
                    // SilverTrophyName, are separate properties placed alphabetically, not by
                    // rank. Code that turns a tier value into one of them must do the mapping
                    // itself.
                    return ScriptLocalization.Get("Misc/BronzeTrophyName", false, 0);
                }
            }

            public static string CashAmountFormat
            {
                get
                {
                    // CashAmountFormat and XPAmountFormat further down return their text unfilled.
                    // Any amount must be inserted by the caller, and a text with no placeholder
                    // simply ignores whatever the caller supplies.
                    return ScriptLocalization.Get("Misc/CashAmountFormat", false, 0);
                }
            }

            public static string Connect
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Connect", false, 0);
                }
            }

            public static string GoldTrophyName
            {
                get
                {
                    return ScriptLocalization.Get("Misc/GoldTrophyName", false, 0);
                }
            }

            public static string Join
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Join", false, 0);
                }
            }

            public static string Leave
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Leave", false, 0);
                }
            }

            public static string LevelLockFormat
            {
                get
                {
                    // LevelLockFormat and LevelLockUnlockedFormat below are two keys. Choosing the
                    // locked or unlocked text depends on state this class never sees, so the
                    // caller makes that choice.
                    return ScriptLocalization.Get("Misc/LevelLockFormat", false, 0);
                }
            }

            public static string LevelLockUnlockedFormat
            {
                get
                {
                    return ScriptLocalization.Get("Misc/LevelLockUnlockedFormat", false, 0);
                }
            }

            public static string MultiplayerSelectedLockedWeaponWarning
            {
                get
                {
                    return ScriptLocalization.Get("Misc/MultiplayerSelectedLockedWeaponWarning", false, 0);
                }
            }

            public static string SelectBike
            {
                get
                {
                    return ScriptLocalization.Get("Misc/SelectBike", false, 0);
                }
            }

            public static string SelectRider
            {
                get
                {
                    return ScriptLocalization.Get("Misc/SelectRider", false, 0);
                }
            }

            public static string SilverTrophyName
            {
                get
                {
                    return ScriptLocalization.Get("Misc/SilverTrophyName", false, 0);
                }
            }

            public static string TattieBogleWarning
            {
                get
                {
                    return ScriptLocalization.Get("Misc/TattieBogleWarning", false, 0);
                }
            }

            public static string ThirtyTwoBitWarningFormat
            {
                get
                {
                    return ScriptLocalization.Get("Misc/ThirtyTwoBitWarningFormat", false, 0);
                }
            }

            public static string ThisLanguage
            {
                get
                {
                    return ScriptLocalization.Get("Misc/ThisLanguage", false, 0);
                }
            }

            public static string UnableToReadSaveData
            {
                get
                {
                    // UnableToReadSaveData, UnableToReadWriteFormat and UnableToWriteSaveData are
                    // three separate terms. Only the middle one carries the Format suffix, and
                    // like the rest it is returned without any substitution.
                    return ScriptLocalization.Get("Misc/UnableToReadSaveData", false, 0);
                }
            }

            public static string UnableToReadWriteFormat
            {
                get
                {
                    return ScriptLocalization.Get("Misc/UnableToReadWriteFormat", false, 0);
                }
            }

            public static string UnableToWriteSaveData
            {
                get
                {
                    return ScriptLocalization.Get("Misc/UnableToWriteSaveData", false, 0);
                }
            }

            public static string UnlockMessageRidersFormat
            {
                get
                {
                    return ScriptLocalization.Get("Misc/UnlockMessageRidersFormat", false, 0);
                }
            }

            public static string UnlockMessageTrophyFormat
            {
                get
                {
                    return ScriptLocalization.Get("Misc/UnlockMessageTrophyFormat", false, 0);
                }
            }

            public static string XPAmountFormat
            {
                get
                {
                    return ScriptLocalization.Get("Misc/XPAmountFormat", false, 0);
                }
            }
        }

        /// <summary>
        /// Thirty accessors, Ordinal01 through Ordinal30, each read Misc/Ordinal/ followed by a
        /// two-digit number. The numbers are zero-padded, so a caller building a name from an
        /// integer must format it with two digits: 7 gives Ordinal07, not Ordinal7. Values below 1
        /// or above 30 have no property here.
        /// </summary>
        public static class Misc_Ordinal
        {
            public static string Ordinal01
            {
                get
                {
                    // Because no indexer exists, mapping a position to text means a switch over
                    // these properties. For example, position 12 lands on Ordinal12, which reads
                    // the key Misc/Ordinal/Ordinal12.
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal01", false, 0);
                }
            }

            public static string Ordinal02
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal02", false, 0);
                }
            }

            public static string Ordinal03
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal03", false, 0);
                }
            }

            public static string Ordinal04
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal04", false, 0);
                }
            }

            public static string Ordinal05
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal05", false, 0);
                }
            }

            public static string Ordinal06
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal06", false, 0);
                }
            }

            public static string Ordinal07
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal07", false, 0);
                }
            }

            public static string Ordinal08
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal08", false, 0);
                }
            }

            public static string Ordinal09
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal09", false, 0);
                }
            }

            public static string Ordinal10
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal10", false, 0);
                }
            }

            public static string Ordinal11
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal11", false, 0);
                }
            }

            public static string Ordinal12
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal12", false, 0);
                }
            }

            public static string Ordinal13
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal13", false, 0);
                }
            }

            public static string Ordinal14
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal14", false, 0);
                }
            }

            public static string Ordinal15
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal15", false, 0);
                }
            }

            public static string Ordinal16
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal16", false, 0);
                }
            }

            public static string Ordinal17
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal17", false, 0);
                }
            }

            public static string Ordinal18
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal18", false, 0);
                }
            }

            public static string Ordinal19
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal19", false, 0);
                }
            }

            public static string Ordinal20
            {
                get
                {
                    // The keys follow the property names exactly, so extending past thirty means
                    // adding a getter whose number and literal agree. Ordinal31, for example,
                    // would read Misc/Ordinal/Ordinal31.
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal20", false, 0);
                }
            }

            public static string Ordinal21
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal21", false, 0);
                }
            }

            public static string Ordinal22
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal22", false, 0);
                }
            }

            public static string Ordinal23
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal23", false, 0);
                }
            }

            public static string Ordinal24
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal24", false, 0);
                }
            }

            public static string Ordinal25
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal25", false, 0);
                }
            }

            public static string Ordinal26
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal26", false, 0);
                }
            }

            public static string Ordinal27
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal27", false, 0);
                }
            }

            public static string Ordinal28
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal28", false, 0);
                }
            }

            public static string Ordinal29
            {
                get
                {
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal29", false, 0);
                }
            }

            public static string Ordinal30
            {
                get
                {
                    // This is the last numbered accessor. A position of 31 or more has no term in
                    // this class, so the caller has to clamp the value or choose another text
                    // before picking a property.
                    return ScriptLocalization.Get("Misc/Ordinal/Ordinal30", false, 0);
                }
            }
        }

        public static partial class Missions
        {
            public static string EMPTY_TERM
            {
                get
                {
                    // The key passed here is the category prefix Missions/ with nothing after the
                    // slash. Every other key in this file has a term name after its last slash.
                    // What Get returns for this key depends entirely on the term data.
                    return ScriptLocalization.Get("Missions/", false, 0);
                }
            }

            public static string AttractFail
            {
                get
                {
                    // Missions, like HUD, is declared partial, so the compiler merges any other
                    // declaration of ScriptLocalization.Missions into this one. A property added
                    // in such a declaration with a name already used here fails to compile.
                    return ScriptLocalization.Get("Missions/AttractFail", false, 0);
                }
            }

            public static string EnemyTakedownObjective
            {
                get
                {
                    return ScriptLocalization.Get("Missions/EnemyTakedownObjective", false, 0);
                }
            }

            public static string EscortMissionLose
            {
                get
                {
                    return ScriptLocalization.Get("Missions/EscortMissionLose", false, 0);
                }
            }

            public static string EscortMissionWin
            {
                get
                {
                    // EscortMissionLose and EscortMissionWin are separate keys. Deciding which
                    // outcome text applies belongs to the caller, because these getters read no
                    // mission state.
                    return ScriptLocalization.Get("Missions/EscortMissionWin", false, 0);
                }
            }

            public static string KeyEnemies
            {
                get
                {
                    return ScriptLocalization.Get("Missions/KeyEnemies", false, 0);
                }
            }

            public static string KeyWeapons
            {
                get
                {
                    return ScriptLocalization.Get("Missions/KeyWeapons", false, 0);
                }
            }

            public static string Mission
            {
                get
                {
                    return ScriptLocalization.Get("Missions/Mission", false, 0);
                }
            }

            public static string Objective
            {
                get
                {
                    // Objective and ObjectiveFormat below are two keys. Nothing links the text of
                    // one to the other, so a change to one translation does not reach the other.
                    return ScriptLocalization.Get("Missions/Objective", false, 0);
                }
            }

            public static string ObjectiveFormat
            {
                get
                {
                    return ScriptLocalization.Get("Missions/ObjectiveFormat", false, 0);
                }
            }

            public static string OutOfTime
            {
                get
                {
                    return ScriptLocalization.Get("Missions/OutOfTime", false, 0);
                }
            }

            public static string RaceLose
            {
                get
                {
                    return ScriptLocalization.Get("Missions/RaceLose", false, 0);
                }
            }

            public static string RaceObjective
            {
                get
                {
                    return ScriptLocalization.Get("Missions/RaceObjective", false, 0);
                }
            }

            public static string RacePlacement
            {
                get
                {
                    // RacePlacement and RaceRewardAmount each have a Format twin, making four keys
                    // in all. A plain term and its Format variant are looked up independently and
                    // may hold unrelated text.
                    return ScriptLocalization.Get("Missions/RacePlacement", false, 0);
                }
            }

            public static string RacePlacementFormat
            {
                get
                {
                    return ScriptLocalization.Get("Missions/RacePlacementFormat", false, 0);
                }
            }

            public static string RaceRewardAmount
            {
                get
                {
                    return ScriptLocalization.Get("Missions/RaceRewardAmount", false, 0);
                }
            }

            public static string RaceRewardAmountFormat
            {
                get
                {
                    return ScriptLocalization.Get("Missions/RaceRewardAmountFormat", false, 0);
                }
            }

            public static string Reward
            {
                get
                {
                    return ScriptLocalization.Get("Missions/Reward", false, 0);
                }
            }

            public static string SurviveObjective
            {
                get
                {
                    // EnemyTakedownObjective, RaceObjective and SurviveObjective are distinct
                    // keys. This class has no lookup by objective kind, so the caller picks the
                    // property that matches the mission.
                    return ScriptLocalization.Get("Missions/SurviveObjective", false, 0);
                }
            }

            public static string TakedownAllyLose
            {
                get
                {
                    return ScriptLocalization.Get("Missions/TakedownAllyLose", false, 0);
                }
            }

            public static string TakedownWin
            {
                get
                {
                    // This is the last accessor in the file. It follows the same single-lookup
                    // pattern as the rest, so a term added to Missions needs a getter in this
                    // shape: a fixed Missions/ key and the same two trailing arguments.
                    return ScriptLocalization.Get("Missions/TakedownWin", false, 0);
                }
            }
        }
    }
}
