/*
 * Exposes story subtitle texts as static string properties, each of which hands a fixed term key
 * to ScriptLocalization.Get and returns whatever comes back. Every getter builds its key from the
 * prefix Story/Subtitles/ followed by an identifier. Every getter also passes false and 0 as the
 * other two arguments and keeps no state of its own, so each read makes a new call. Callers need
 * no instance and no setup order within this class, and they read, for example,
 * ScriptLocalization.Story_Subtitles._19. Each property name is derived from its key's identifier
 * so that C# accepts it, but only the string literal decides what is looked up.
 */
using I2.Loc;
using UnityEngine;


namespace I2.Loc
{
    public static partial class ScriptLocalization
    {
        public static partial class Story_Subtitles
        {
            /// <summary>
            /// Each property name is the key's last segment with a leading underscore added and
            /// every hyphen turned into an underscore, because a C# identifier may not begin with a
            /// digit or contain a hyphen. Here 152f650c-558e-413e-b693-2f6699d47660 becomes
            /// _152f650c_558e_413e_b693_2f6699d47660, a 37-character name for a 36-character
            /// identifier.
            /// </summary>
            public static string _152f650c_558e_413e_b693_2f6699d47660
            {
                // The literal key, not the property name, is what reaches Get. Renaming the
                // property leaves the lookup unchanged. Editing the literal changes which text
                // comes back even though the name still points at the old identifier.
                get { return ScriptLocalization.Get("Story/Subtitles/152f650c-558e-413e-b693-2f6699d47660", false, 0); }
            }
            public static string _1640ee52_0d09_4cb8_a9d6_a7a290d053b7
            {
                // Get receives three arguments in every getter of this class: the full key, false
                // and 0. The two trailing values are identical throughout, so changing them in one
                // getter would make that property the only one that differs from its neighbours.
                get { return ScriptLocalization.Get("Story/Subtitles/1640ee52-0d09-4cb8-a9d6-a7a290d053b7", false, 0); }
            }
            public static string _1651f5d0_369c_47a5_ad94_495fe9977c5a
            {
                // The property is read-only and has no backing field, so each access runs the call
                // again. Reading it twice in a row calls Get twice, and a caller that needs one
                // consistent string across several uses should keep the result in a local.
                get { return ScriptLocalization.Get("Story/Subtitles/1651f5d0-369c-47a5-ad94-495fe9977c5a", false, 0); }
            }
            public static string _16942f85_6e48_4be7_ae9b_4b0e47dff566
            {
                // The getter adds no null check, trimming or fallback of its own, so whatever Get
                // returns for this key, including any null it may yield, reaches the caller
                // unchanged.
                get { return ScriptLocalization.Get("Story/Subtitles/16942f85-6e48-4be7-ae9b-4b0e47dff566", false, 0); }
            }
            public static string _16cb8a2e_2443_402d_b1d6_f2db31d59ebe
            {
                // Keys with a hyphenated identifier are 52 characters long. The prefix
                // Story/Subtitles/ takes 16 characters, and the identifier takes 36, laid out as
                // groups of 8, 4, 4, 4 and 12 hexadecimal digits joined by four hyphens.
                get { return ScriptLocalization.Get("Story/Subtitles/16cb8a2e-2443-402d-b1d6-f2db31d59ebe", false, 0); }
            }
            public static string _16cdae95_d7c5_46b1_904b_dc9269c175c9
            {
                get { return ScriptLocalization.Get("Story/Subtitles/16cdae95-d7c5-46b1-904b-dc9269c175c9", false, 0); }
            }
            public static string _16df9455_5aba_4a10_821f_826b6e3741e6
            {
                get { return ScriptLocalization.Get("Story/Subtitles/16df9455-5aba-4a10-821f-826b6e3741e6", false, 0); }
            }
            public static string _17189720_442f_4694_bac2_b9714381c989
            {
                // The properties follow ordinal order of their key strings, compared character by
                // character. So 17189720-... precedes 17283a2f-... because their third characters
                // are 1 and 2.
                get { return ScriptLocalization.Get("Story/Subtitles/17189720-442f-4694-bac2-b9714381c989", false, 0); }
            }
            public static string _17283a2f_17ad_4b2b_b742_b5f1cb529e3e
            {
                get { return ScriptLocalization.Get("Story/Subtitles/17283a2f-17ad-4b2b-b742-b5f1cb529e3e", false, 0); }
            }
            public static string _17285f36_7c66_4d6a_8625_bacdc336a994
            {
                get { return ScriptLocalization.Get("Story/Subtitles/17285f36-7c66-4d6a-8625-bacdc336a994", false, 0); }
            }
            public static string _17dfbd21_aafa_4188_91aa_0841e0c883e5
            {
                get { return ScriptLocalization.Get("Story/Subtitles/17dfbd21-aafa-4188-91aa-0841e0c883e5", false, 0); }
            }
            /// <summary>
            /// Short numeric keys also appear. The identifier 19 contains no hyphen, so only the
            /// leading underscore is added to form _19, and the full key Story/Subtitles/19 is 18
            /// characters long.
            /// </summary>
            public static string _19
            {
                // Under ordinal ordering, 19 sits after 17dfbd21-... and before 192e8026-...,
                // because a string that is a prefix of another sorts first. Keeping new entries in
                // this order makes any key easy to find by eye.
                get { return ScriptLocalization.Get("Story/Subtitles/19", false, 0); }
            }
            public static string _192e8026_d6ab_4f61_b64f_04724766a1be
            {
                // The numeric key 19 and this key share the start 19, but Get receives the whole
                // literal, so the two properties look up separate texts. Nothing in this class
                // matches keys by prefix.
                get { return ScriptLocalization.Get("Story/Subtitles/192e8026-d6ab-4f61-b64f-04724766a1be", false, 0); }
            }
            public static string _199d7a6a_1551_49fa_8072_a7dd66dd9c08
            {
                get { return ScriptLocalization.Get("Story/Subtitles/199d7a6a-1551-49fa-8072-a7dd66dd9c08", false, 0); }
            }
            public static string _1b4ddc13_7e68_42f3_9700_9cc019410aa1
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1b4ddc13-7e68-42f3-9700-9cc019410aa1", false, 0); }
            }
            /// <summary>
            /// Hexadecimal letters in the names are lowercase, exactly as in the key literals. C#
            /// names are case-sensitive, so a call site writing _1BC0F69D_... would name an
            /// undeclared member and fail to compile.
            /// </summary>
            public static string _1bc0f69d_539b_4116_b485_3e28812f2852
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1bc0f69d-539b-4116-b485-3e28812f2852", false, 0); }
            }
            public static string _1bfdef6d_179c_4aef_ac62_18b24bd39242
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1bfdef6d-179c-4aef-ac62-18b24bd39242", false, 0); }
            }
            public static string _1c0d4e28_75d8_4441_a4a5_ea10f1ad763f
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1c0d4e28-75d8-4441-a4a5-ea10f1ad763f", false, 0); }
            }
            public static string _1c31a40f_caeb_4e3d_a1cc_2c715f9cd34d
            {
                // A typing error in the literal still compiles, because the key is an ordinary
                // string, so a mismatch shows up only at run time through what Get returns.
                // Comparing the literal with the property name, reading underscores as hyphens,
                // catches such slips.
                get { return ScriptLocalization.Get("Story/Subtitles/1c31a40f-caeb-4e3d-a1cc-2c715f9cd34d", false, 0); }
            }
            public static string _1c4a2073_1b12_4990_8642_9555781ed682
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1c4a2073-1b12-4990-8642-9555781ed682", false, 0); }
            }
            public static string _1c8d5a9e_e0ff_432f_b555_59f457ca32b8
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1c8d5a9e-e0ff-432f-b555-59f457ca32b8", false, 0); }
            }
            public static string _1d00e2c9_1220_4d12_afcf_e08b65fb6797
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1d00e2c9-1220-4d12-afcf-e08b65fb6797", false, 0); }
            }
            public static string _1d1494f0_def4_4157_ab78_16d1811f0fcb
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1d1494f0-def4-4157-ab78-16d1811f0fcb", false, 0); }
            }
            public static string _1d4bda93_0420_44ba_9fc1_1b2e9ecc420b
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1d4bda93-0420-44ba-9fc1-1b2e9ecc420b", false, 0); }
            }
            public static string _1e8123d7_b302_4117_8916_73b87cfad18a
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1e8123d7-b302-4117-8916-73b87cfad18a", false, 0); }
            }
            /// <summary>
            /// Two keys that differed only where one had a hyphen and the other an underscore would
            /// produce the same property name and fail to compile as duplicate members. Every
            /// identifier in these literals uses hyphens only, so no such clash arises.
            /// </summary>
            public static string _1f34b957_8cff_4e9c_abbe_2f332163ca61
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1f34b957-8cff-4e9c-abbe-2f332163ca61", false, 0); }
            }
            public static string _1f4830af_3e1a_4823_b0a8_db22140802a2
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1f4830af-3e1a-4823-b0a8-db22140802a2", false, 0); }
            }
            public static string _1f767b8d_dba7_4ed2_8cca_a237cbe0a734
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1f767b8d-dba7-4ed2-8cca-a237cbe0a734", false, 0); }
            }
            public static string _1f8c94f5_e7cc_4ebf_8785_89d1d4c851ea
            {
                get { return ScriptLocalization.Get("Story/Subtitles/1f8c94f5-e7cc-4ebf-8785-89d1d4c851ea", false, 0); }
            }
            /// <summary>
            /// The numeric keys 19, 20, 21 and 22 sit between GUID-style keys. For 20, the first
            /// characters 1 and 2 place it after 1f8c94f5-..., and being a prefix places it before
            /// 204f1178-....
            /// </summary>
            public static string _20
            {
                get { return ScriptLocalization.Get("Story/Subtitles/20", false, 0); }
            }
            public static string _204f1178_abbb_4e1f_af62_1dcd841babf5
            {
                get { return ScriptLocalization.Get("Story/Subtitles/204f1178-abbb-4e1f-af62-1dcd841babf5", false, 0); }
            }
            public static string _2080b77c_f267_4247_943e_105c50bb8a79
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2080b77c-f267-4247-943e-105c50bb8a79", false, 0); }
            }
            /// <summary>
            /// _21 and _21205988_... form another prefix pair. They are distinct members with
            /// distinct literals, Story/Subtitles/21 and
            /// Story/Subtitles/21205988-dd45-4e64-800c-508d6a84d49e, so changing one leaves the
            /// other's lookup untouched.
            /// </summary>
            public static string _21
            {
                get { return ScriptLocalization.Get("Story/Subtitles/21", false, 0); }
            }
            public static string _21205988_dd45_4e64_800c_508d6a84d49e
            {
                get { return ScriptLocalization.Get("Story/Subtitles/21205988-dd45-4e64-800c-508d6a84d49e", false, 0); }
            }
            public static string _21b27d30_4ba9_4e2f_8b16_8b662934a3ef
            {
                get { return ScriptLocalization.Get("Story/Subtitles/21b27d30-4ba9-4e2f-8b16-8b662934a3ef", false, 0); }
            }
            /// <summary>
            /// The same single-underscore rule turns the identifier 22 into _22. It comes after
            /// 21b27d30-... because the second characters, 1 and 2, decide the ordinal comparison.
            /// </summary>
            public static string _22
            {
                get { return ScriptLocalization.Get("Story/Subtitles/22", false, 0); }
            }
            public static string _22d0cd05_32fb_437d_bbe9_216e22b2f5a7
            {
                get { return ScriptLocalization.Get("Story/Subtitles/22d0cd05-32fb-437d-bbe9-216e22b2f5a7", false, 0); }
            }
            public static string _2302b026_d173_4375_86a4_218d3640ee0f
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2302b026-d173-4375-86a4-218d3640ee0f", false, 0); }
            }
            public static string _23751a7a_a9b9_40fd_ac18_4bf92382d831
            {
                get { return ScriptLocalization.Get("Story/Subtitles/23751a7a-a9b9-40fd-ac18-4bf92382d831", false, 0); }
            }
            public static string _23be1d14_d087_49e7_98d8_9a64b3809ee8
            {
                get { return ScriptLocalization.Get("Story/Subtitles/23be1d14-d087-49e7-98d8-9a64b3809ee8", false, 0); }
            }
            public static string _25a750cb_9642_4fe2_b2b1_c57770b56dff
            {
                get { return ScriptLocalization.Get("Story/Subtitles/25a750cb-9642-4fe2-b2b1-c57770b56dff", false, 0); }
            }
            /// <summary>
            /// Call sites reach a property through both enclosing classes, as in
            /// ScriptLocalization.Story_Subtitles._25c12c70_fc85_4bec_80a7_f6c20b2adf75, or through
            /// a using static directive for the nested class. Either way, the I2.Loc namespace must
            /// be in scope.
            /// </summary>
            public static string _25c12c70_fc85_4bec_80a7_f6c20b2adf75
            {
                get { return ScriptLocalization.Get("Story/Subtitles/25c12c70-fc85-4bec-80a7-f6c20b2adf75", false, 0); }
            }
            public static string _26116d8f_6c3a_411d_8db0_30d2161be2d2
            {
                get { return ScriptLocalization.Get("Story/Subtitles/26116d8f-6c3a-411d-8db0-30d2161be2d2", false, 0); }
            }
            public static string _26ac9c99_4561_431c_92d1_37ba8051009c
            {
                get { return ScriptLocalization.Get("Story/Subtitles/26ac9c99-4561-431c-92d1-37ba8051009c", false, 0); }
            }
            /// <summary>
            /// Get is called through the qualified name ScriptLocalization.Get. The qualification
            /// keeps each call bound to the outer class's Get even if a member named Get were ever
            /// declared in Story_Subtitles, which an unqualified call would pick first.
            /// </summary>
            public static string _26e9cc28_3fe7_48c1_a122_1947d7480606
            {
                get { return ScriptLocalization.Get("Story/Subtitles/26e9cc28-3fe7-48c1-a122-1947d7480606", false, 0); }
            }
            public static string _26fb4760_ac0f_473d_9ca3_e84c966eed67
            {
                get { return ScriptLocalization.Get("Story/Subtitles/26fb4760-ac0f-473d-9ca3-e84c966eed67", false, 0); }
            }
            public static string _2733b8eb_fe16_4920_b4de_297857a081fe
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2733b8eb-fe16-4920-b4de-297857a081fe", false, 0); }
            }
            /// <summary>
            /// Because the class is static, it cannot be instantiated or derived from, and every
            /// property is reached through the type name alone. There is no per-object key set or
            /// language argument to pass in here.
            /// </summary>
            public static string _27dc2d1a_73d0_4399_ae97_834a8e1c0f26
            {
                get { return ScriptLocalization.Get("Story/Subtitles/27dc2d1a-73d0-4399-ae97-834a8e1c0f26", false, 0); }
            }
            public static string _28473ba1_f6bf_489d_ab84_dec4731fbd05
            {
                get { return ScriptLocalization.Get("Story/Subtitles/28473ba1-f6bf-489d-ab84-dec4731fbd05", false, 0); }
            }
            public static string _28ff381b_5a45_4475_8091_2d0bb1e98088
            {
                get { return ScriptLocalization.Get("Story/Subtitles/28ff381b-5a45-4475-8091-2d0bb1e98088", false, 0); }
            }
            public static string _29022785_65d9_43a3_b4fd_57f99180cca3
            {
                get { return ScriptLocalization.Get("Story/Subtitles/29022785-65d9-43a3-b4fd-57f99180cca3", false, 0); }
            }
            /// <summary>
            /// Each property is typed string, and this class does no formatting of its own. Any
            /// placeholders, markup or line breaks a subtitle carries are already part of the value
            /// Get returns.
            /// </summary>
            public static string _2a631acb_abdd_4c40_b799_2a4b1dc3793d
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2a631acb-abdd-4c40-b799-2a4b1dc3793d", false, 0); }
            }
            public static string _2a9dc17b_3df2_416b_806b_e51fdb5689ec
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2a9dc17b-3df2-416b-806b-e51fdb5689ec", false, 0); }
            }
            public static string _2bae458f_f71e_4e95_a6b4_7549356cef6d
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2bae458f-f71e-4e95-a6b4-7549356cef6d", false, 0); }
            }
            public static string _2c08e7c7_7538_4d5d_9c75_55115a56e9e3
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2c08e7c7-7538-4d5d-9c75-55115a56e9e3", false, 0); }
            }
            public static string _2c8f3547_78f9_4eb9_9694_91cfb2265222
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2c8f3547-78f9-4eb9-9694-91cfb2265222", false, 0); }
            }
            public static string _2d8fd5a2_41e2_4c3d_bb1e_eb937cc65fc5
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2d8fd5a2-41e2-4c3d-bb1e-eb937cc65fc5", false, 0); }
            }
            public static string _2dcf6864_d633_48dc_9e08_b3103e0af2c3
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2dcf6864-d633-48dc-9e08-b3103e0af2c3", false, 0); }
            }
            /// <summary>
            /// To go from a name back to its key, drop the first underscore and turn the remaining
            /// four underscores into hyphens. So _2e04eff5_6ea3_4d9f_9cb4_facf0560eef1 yields
            /// 2e04eff5-6ea3-4d9f-9cb4-facf0560eef1, and prepending Story/Subtitles/ gives the full
            /// literal.
            /// </summary>
            public static string _2e04eff5_6ea3_4d9f_9cb4_facf0560eef1
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2e04eff5-6ea3-4d9f-9cb4-facf0560eef1", false, 0); }
            }
            public static string _2e23f97c_1339_46cd_ac10_7a476161fecc
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2e23f97c-1339-46cd-ac10-7a476161fecc", false, 0); }
            }
            public static string _2f061b5d_162f_48d8_b94f_299f81b2fe7c
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2f061b5d-162f-48d8-b94f-299f81b2fe7c", false, 0); }
            }
            public static string _2f11364f_c0a6_4b1a_bbad_94a2f9b6d463
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2f11364f-c0a6-4b1a-bbad-94a2f9b6d463", false, 0); }
            }
            public static string _2fe09fa0_d17e_4855_83d8_b2eeda6ab7dc
            {
                get { return ScriptLocalization.Get("Story/Subtitles/2fe09fa0-d17e-4855-83d8-b2eeda6ab7dc", false, 0); }
            }
            /// <summary>
            /// 2fe09fa0-... comes just before this key because at the first character 2 is lower
            /// than 3. That places the start of the keys beginning with 3 here.
            /// </summary>
            public static string _30038fac_8e5e_4b48_92af_ff00e185c26c
            {
                get { return ScriptLocalization.Get("Story/Subtitles/30038fac-8e5e-4b48-92af-ff00e185c26c", false, 0); }
            }
            public static string _3118403a_8af0_4ee3_9e0b_5b676147c02a
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3118403a-8af0-4ee3-9e0b-5b676147c02a", false, 0); }
            }
            public static string _31830d97_5386_497f_b652_7d317e9c9157
            {
                get { return ScriptLocalization.Get("Story/Subtitles/31830d97-5386-497f-b652-7d317e9c9157", false, 0); }
            }
            public static string _324e8b0b_e241_40b7_802e_7bd0a23978de
            {
                get { return ScriptLocalization.Get("Story/Subtitles/324e8b0b-e241-40b7-802e-7bd0a23978de", false, 0); }
            }
            public static string _334bb179_c130_45df_8ef8_4fdb7fceb76a
            {
                get { return ScriptLocalization.Get("Story/Subtitles/334bb179-c130-45df-8ef8-4fdb7fceb76a", false, 0); }
            }
            public static string _3435c4f9_5c96_42a9_927b_e872ae3b73f5
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3435c4f9-5c96-42a9-927b-e872ae3b73f5", false, 0); }
            }
            public static string _34890167_e3a5_4daf_870c_692e8162f902
            {
                get { return ScriptLocalization.Get("Story/Subtitles/34890167-e3a5-4daf-870c-692e8162f902", false, 0); }
            }
            public static string _34b76bd3_6f95_4e85_b0b3_243d6d93510d
            {
                get { return ScriptLocalization.Get("Story/Subtitles/34b76bd3-6f95-4e85-b0b3-243d6d93510d", false, 0); }
            }
            public static string _35435edf_6491_43b3_9ea8_1265a67f141d
            {
                get { return ScriptLocalization.Get("Story/Subtitles/35435edf-6491-43b3-9ea8-1265a67f141d", false, 0); }
            }
            /// <summary>
            /// Only the digits 0 to 9 and the letters a to f appear in the GUID-style identifiers.
            /// Once the leading underscore is added, every generated name is therefore a valid C#
            /// identifier with nothing else to escape.
            /// </summary>
            public static string _3559c9c6_fce3_4d9d_b800_e1776e2d2ec5
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3559c9c6-fce3-4d9d-b800-e1776e2d2ec5", false, 0); }
            }
            public static string _3580aeda_22cb_4fc9_899c_b726042c93ea
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3580aeda-22cb-4fc9-899c-b726042c93ea", false, 0); }
            }
            public static string _362fd72e_5a25_49d9_8d96_0d02d08f3102
            {
                get { return ScriptLocalization.Get("Story/Subtitles/362fd72e-5a25-49d9-8d96-0d02d08f3102", false, 0); }
            }
            public static string _363fb135_ad5d_4fa1_aad5_e7741e342e80
            {
                get { return ScriptLocalization.Get("Story/Subtitles/363fb135-ad5d-4fa1-aad5-e7741e342e80", false, 0); }
            }
            public static string _375649b9_4459_4571_905a_204013667756
            {
                get { return ScriptLocalization.Get("Story/Subtitles/375649b9-4459-4571-905a-204013667756", false, 0); }
            }
            public static string _378359ed_9695_4b6b_9487_472fdab39c3f
            {
                get { return ScriptLocalization.Get("Story/Subtitles/378359ed-9695-4b6b-9487-472fdab39c3f", false, 0); }
            }
            public static string _38cae914_4dbd_4df1_a03b_d2a47bea3f9f
            {
                get { return ScriptLocalization.Get("Story/Subtitles/38cae914-4dbd-4df1-a03b-d2a47bea3f9f", false, 0); }
            }
            public static string _38d419c4_0eca_4857_86d8_a4f163c20779
            {
                get { return ScriptLocalization.Get("Story/Subtitles/38d419c4-0eca-4857-86d8-a4f163c20779", false, 0); }
            }
            public static string _391410d1_d7a8_4410_86bf_d9e699ebe21f
            {
                get { return ScriptLocalization.Get("Story/Subtitles/391410d1-d7a8-4410-86bf-d9e699ebe21f", false, 0); }
            }
            /// <summary>
            /// 391410d1-... precedes this key because at the second character the digit 9 has a
            /// lower character code than the letter a. Under ordinal comparison all digits sort
            /// before the letters a to f.
            /// </summary>
            public static string _3aa7f2bf_0c52_479f_820c_4c827ed0dd79
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3aa7f2bf-0c52-479f-820c-4c827ed0dd79", false, 0); }
            }
            public static string _3ad3398e_40fd_46f3_83f0_d149f67f14ac
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3ad3398e-40fd-46f3-83f0-d149f67f14ac", false, 0); }
            }
            /// <summary>
            /// Neighbouring keys can share a long start. 3ad3398e-... and this key agree on 3ad and
            /// are ordered by their fourth characters, 3 and 6.
            /// </summary>
            public static string _3ad67c7a_baf9_4bc5_98a3_856fe7814461
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3ad67c7a-baf9-4bc5-98a3-856fe7814461", false, 0); }
            }
            public static string _3ae35083_0762_42b2_bb65_324632214083
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3ae35083-0762-42b2-bb65-324632214083", false, 0); }
            }
            public static string _3b639e11_ada5_43aa_8d40_bb26a2bab258
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3b639e11-ada5-43aa-8d40-bb26a2bab258", false, 0); }
            }
            public static string _3be02f25_255f_4d23_961a_5498dd05f6e0
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3be02f25-255f-4d23-961a-5498dd05f6e0", false, 0); }
            }
            public static string _3c2faf18_ad2c_41ba_abbf_8284705012ce
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3c2faf18-ad2c-41ba-abbf-8284705012ce", false, 0); }
            }
            public static string _3c70a704_660e_49a0_b3b7_ccd12cfe2380
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3c70a704-660e-49a0-b3b7-ccd12cfe2380", false, 0); }
            }
            public static string _3d959bc3_59b1_4f34_b385_60e69795be3d
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3d959bc3-59b1-4f34-b385-60e69795be3d", false, 0); }
            }
            public static string _3dad346b_f307_4d30_85a7_1c00c7aa991d
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3dad346b-f307-4d30-85a7-1c00c7aa991d", false, 0); }
            }
            public static string _3e113c61_f7dd_485b_9437_5f6c60037dde
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3e113c61-f7dd-485b-9437-5f6c60037dde", false, 0); }
            }
            /// <summary>
            /// Each literal appears in just one getter here, so each key has one property. Two
            /// properties carrying the same literal would still compile and simply return the same
            /// text under two names.
            /// </summary>
            public static string _3e2d133f_942b_48d8_838f_84b0caab6d7d
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3e2d133f-942b-48d8-838f-84b0caab6d7d", false, 0); }
            }
            public static string _3e6f7c36_0231_403d_a8da_18d0ddf05232
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3e6f7c36-0231-403d-a8da-18d0ddf05232", false, 0); }
            }
            public static string _3f12c648_bf54_4f56_b016_4266c0b03e3f
            {
                get { return ScriptLocalization.Get("Story/Subtitles/3f12c648-bf54-4f56-b016-4266c0b03e3f", false, 0); }
            }
            public static string _40274c58_645a_48cb_a127_04382f0b1592
            {
                get { return ScriptLocalization.Get("Story/Subtitles/40274c58-645a-48cb-a127-04382f0b1592", false, 0); }
            }
            public static string _402ec8b7_9e95_4120_93cc_a7fedcf893b4
            {
                get { return ScriptLocalization.Get("Story/Subtitles/402ec8b7-9e95-4120-93cc-a7fedcf893b4", false, 0); }
            }
            public static string _4043bc89_9e78_4e70_a2e6_da209952a6c9
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4043bc89-9e78-4e70-a2e6-da209952a6c9", false, 0); }
            }
            /// <summary>
            /// _41 follows 4043bc89-... because the second characters compare as 0 before 1. It
            /// precedes 41514460-... because it is a prefix of that key.
            /// </summary>
            public static string _41
            {
                get { return ScriptLocalization.Get("Story/Subtitles/41", false, 0); }
            }
            public static string _41514460_c988_48d1_bc8f_190deed49f08
            {
                get { return ScriptLocalization.Get("Story/Subtitles/41514460-c988-48d1-bc8f-190deed49f08", false, 0); }
            }
            public static string _418ade94_796c_4d2a_a644_2e6c5b137192
            {
                get { return ScriptLocalization.Get("Story/Subtitles/418ade94-796c-4d2a-a644-2e6c5b137192", false, 0); }
            }
            public static string _419eb8fd_b23f_49d7_9584_e527a150ffa2
            {
                get { return ScriptLocalization.Get("Story/Subtitles/419eb8fd-b23f-49d7-9584-e527a150ffa2", false, 0); }
            }
            public static string _41e14676_50cc_48d3_bc0d_f4d7d09152cf
            {
                get { return ScriptLocalization.Get("Story/Subtitles/41e14676-50cc-48d3-bc0d-f4d7d09152cf", false, 0); }
            }
            /// <summary>
            /// A new subtitle gets a property of this same shape: a literal with the
            /// Story/Subtitles/ prefix, a name made by the underscore rule, and the matching
            /// trailing arguments. It is placed where its key falls in ordinal order.
            /// </summary>
            public static string _42
            {
                get { return ScriptLocalization.Get("Story/Subtitles/42", false, 0); }
            }
            public static string _424cf5ff_91cf_4893_8d5f_302514652234
            {
                get { return ScriptLocalization.Get("Story/Subtitles/424cf5ff-91cf-4893-8d5f-302514652234", false, 0); }
            }
            public static string _4280feec_3dd7_494b_9c7c_4d2c4408f07c
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4280feec-3dd7-494b-9c7c-4d2c4408f07c", false, 0); }
            }
            public static string _431d3e2b_9941_4cd5_980c_a3157f634fa0
            {
                get { return ScriptLocalization.Get("Story/Subtitles/431d3e2b-9941-4cd5-980c-a3157f634fa0", false, 0); }
            }
            public static string _4345c3a1_1d89_493a_b1a4_cae9786cbedb
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4345c3a1-1d89-493a-b1a4-cae9786cbedb", false, 0); }
            }
            public static string _434a874c_2505_41b9_bc16_5ad6931e7b96
            {
                get { return ScriptLocalization.Get("Story/Subtitles/434a874c-2505-41b9-bc16-5ad6931e7b96", false, 0); }
            }
            public static string _4437941f_db27_4779_8063_f7ff82cddb19
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4437941f-db27-4779-8063-f7ff82cddb19", false, 0); }
            }
            public static string _44430921_4147_4e41_bafa_fce4505104c0
            {
                get { return ScriptLocalization.Get("Story/Subtitles/44430921-4147-4e41-bafa-fce4505104c0", false, 0); }
            }
            /// <summary>
            /// The keys are string literals written directly in the getters. Searching the source
            /// for an identifier with hyphens finds where its text is fetched, while searching for
            /// the underscore form finds the code that reads it.
            /// </summary>
            public static string _455ee8fc_7bc5_4432_9456_4779ee6991bd
            {
                get { return ScriptLocalization.Get("Story/Subtitles/455ee8fc-7bc5-4432-9456-4779ee6991bd", false, 0); }
            }
            public static string _4837b760_0a9b_42b1_a6cb_a2226e81ce60
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4837b760-0a9b-42b1-a6cb-a2226e81ce60", false, 0); }
            }
            public static string _48a31db9_2aaa_4e58_bf77_2fb6ca6a98e7
            {
                get { return ScriptLocalization.Get("Story/Subtitles/48a31db9-2aaa-4e58-bf77-2fb6ca6a98e7", false, 0); }
            }
            /// <summary>
            /// 49 is placed after 48a31db9-... and before 49f6dd7b-..., again with the shorter
            /// string first when one is a prefix of the other.
            /// </summary>
            public static string _49
            {
                get { return ScriptLocalization.Get("Story/Subtitles/49", false, 0); }
            }
            public static string _49f6dd7b_5391_4496_95ac_70c5adb0c81d
            {
                get { return ScriptLocalization.Get("Story/Subtitles/49f6dd7b-5391-4496-95ac-70c5adb0c81d", false, 0); }
            }
            public static string _4a8ebdae_9c96_43cc_9416_8f286507698d
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4a8ebdae-9c96-43cc-9416-8f286507698d", false, 0); }
            }
            public static string _4bc8c440_306a_44a1_b721_d409c24f583e
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4bc8c440-306a-44a1-b721-d409c24f583e", false, 0); }
            }
            public static string _4c52f114_826c_4652_bea6_91248d840caf
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4c52f114-826c-4652-bea6-91248d840caf", false, 0); }
            }
            public static string _4cf04c71_1889_48bb_8fab_37b440e5d6b6
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4cf04c71-1889-48bb-8fab-37b440e5d6b6", false, 0); }
            }
            public static string _4d165fd3_74e2_4409_9ef2_18c9674b075e
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4d165fd3-74e2-4409-9ef2-18c9674b075e", false, 0); }
            }
            public static string _4fa0bf27_1ad0_43ed_9c84_bc771b4bbe15
            {
                get { return ScriptLocalization.Get("Story/Subtitles/4fa0bf27-1ad0-43ed-9c84-bc771b4bbe15", false, 0); }
            }
            /// <summary>
            /// _50 heads the keys beginning with 5 and comes before 50245032-... as its prefix.
            /// Like every numeric key, its name is the literal's last segment with only an
            /// underscore in front.
            /// </summary>
            public static string _50
            {
                get { return ScriptLocalization.Get("Story/Subtitles/50", false, 0); }
            }
            public static string _50245032_5896_4a6b_8aac_4056a8ea3839
            {
                get { return ScriptLocalization.Get("Story/Subtitles/50245032-5896-4a6b-8aac-4056a8ea3839", false, 0); }
            }
            public static string _50ba4396_6b1c_43a5_8d00_70a8b7cd077b
            {
                get { return ScriptLocalization.Get("Story/Subtitles/50ba4396-6b1c-43a5-8d00-70a8b7cd077b", false, 0); }
            }
            public static string _50da997e_3111_4260_bab0_8ff10b54fc00
            {
                get { return ScriptLocalization.Get("Story/Subtitles/50da997e-3111-4260-bab0-8ff10b54fc00", false, 0); }
            }
            public static string _510270c1_c30c_4015_b20f_73a521a9e5d2
            {
                get { return ScriptLocalization.Get("Story/Subtitles/510270c1-c30c-4015-b20f-73a521a9e5d2", false, 0); }
            }
            public static string _516fbb72_bee1_4955_a977_2d7b4a593e8f
            {
                get { return ScriptLocalization.Get("Story/Subtitles/516fbb72-bee1-4955-a977-2d7b4a593e8f", false, 0); }
            }
            public static string _51c22306_e340_4ba3_a22a_68189becb071
            {
                get { return ScriptLocalization.Get("Story/Subtitles/51c22306-e340-4ba3-a22a-68189becb071", false, 0); }
            }
            public static string _51eb4b41_91cc_45dc_81ef_1c49e6e5a0ab
            {
                get { return ScriptLocalization.Get("Story/Subtitles/51eb4b41-91cc-45dc-81ef-1c49e6e5a0ab", false, 0); }
            }
            /// <summary>
            /// 52 comes after 51eb4b41-... because at the second character 1 is lower than 2, and
            /// before 5200c690-... because it is a prefix of that key.
            /// </summary>
            public static string _52
            {
                get { return ScriptLocalization.Get("Story/Subtitles/52", false, 0); }
            }
            public static string _5200c690_8eaa_4ac8_aef7_1c6c0d443e32
            {
                get { return ScriptLocalization.Get("Story/Subtitles/5200c690-8eaa-4ac8-aef7-1c6c0d443e32", false, 0); }
            }
            public static string _52016a50_6c34_4109_8c79_99dbcd41dbb1
            {
                get { return ScriptLocalization.Get("Story/Subtitles/52016a50-6c34-4109-8c79-99dbcd41dbb1", false, 0); }
            }
            public static string _5253d1d6_5e86_49dc_bc54_5fe240e3e497
            {
                get { return ScriptLocalization.Get("Story/Subtitles/5253d1d6-5e86-49dc-bc54-5fe240e3e497", false, 0); }
            }
            public static string _52580d8d_68c0_42c5_938e_5141828b8bfb
            {
                get { return ScriptLocalization.Get("Story/Subtitles/52580d8d-68c0-42c5-938e-5141828b8bfb", false, 0); }
            }
            /// <summary>
            /// Like the rest, the final property does not depend on any other. Properties can be
            /// removed or reordered one at a time, and removing one turns any remaining call site
            /// into a compile error rather than a silent lookup of nothing.
            /// </summary>
            public static string _526608a8_ee3b_45d0_bc6b_310a9b910ce1
            {
                // Its key sorts highest here. It is ordered against 52580d8d-... at the third
                // character, where 6 is higher than 5.
                get { return ScriptLocalization.Get("Story/Subtitles/526608a8-ee3b-45d0-bc6b-310a9b910ce1", false, 0); }
            }
        }
    }
}
