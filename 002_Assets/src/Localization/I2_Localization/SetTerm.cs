/*
 * Serves subtitle text as static read-only string properties. Each property looks up one fixed
 * term, the literal prefix "Story/Subtitles/" followed by an identifier, through
 * ScriptLocalization.Get and returns whatever that call produces. No state is kept here. Every
 * getter builds the same literal on each read and passes the same false and 0 as the remaining
 * arguments, so the text a caller gets depends only on what Get returns at that moment. No
 * property reads another, and the properties can be read in any order and any number of times.
 */
using UnityEngine;
using I2.Loc;

namespace I2.Loc
{
    public static partial class ScriptLocalization
    {           
        public static partial class Story_Subtitles
        {
            /// <summary>
            /// A property's name comes from the last segment of its term. Hyphens become
            /// underscores, and a leading underscore is added because a C# identifier cannot begin
            /// with a digit. So "8e1e281c-99da-4e70-ba6f-766f84f79d06" becomes
            /// _8e1e281c_99da_4e70_ba6f_766f84f79d06. The compiler never checks that a name and its
            /// string agree, so editing one without the other still builds, but the property then
            /// fetches a different term than its name suggests.
            /// </summary>
            public static string _8e1e281c_99da_4e70_ba6f_766f84f79d06 {
                get {
                    // The term is passed to Get as a literal on every read, and the property
                    // stores nothing between reads. If what Get returns changes between two reads,
                    // the second read shows the new text. A caller that wants a fixed value must
                    // keep its own copy.
                    return ScriptLocalization.Get ("Story/Subtitles/8e1e281c-99da-4e70-ba6f-766f84f79d06", false, 0);
                }
            }
            /// <summary>
            /// These members are static and sit inside two nested static classes, so they are
            /// reached by path with no instance. For example, a caller writes
            /// ScriptLocalization.Story_Subtitles._8e973442_ccd7_4fb7_a864_698931c3b269, and
            /// renaming the nested class changes that path for every such caller.
            /// </summary>
            public static string _8e973442_ccd7_4fb7_a864_698931c3b269 {
                get {
                    // Every getter in this class passes false and 0 after the term, and it passes
                    // them in the same positions. Changing them in one getter alone would make
                    // that subtitle be fetched with options unlike its neighbours, and nothing
                    // here would flag the difference.
                    return ScriptLocalization.Get ("Story/Subtitles/8e973442-ccd7-4fb7-a864-698931c3b269", false, 0);
                }
            }
            public static string _8ea0ceca_fe70_4f7b_8076_cb013524878a {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/8ea0ceca-fe70-4f7b-8076-cb013524878a", false, 0);
                }
            }
            /// <summary>
            /// Each property has only a get accessor, so an assignment such as
            /// Story_Subtitles._8ecf2c14_869a_46af_9f15_ded4e53b4167 = "x" fails to compile. To
            /// change the text a caller sees, change what Get finds for the term, not this class.
            /// </summary>
            public static string _8ecf2c14_869a_46af_9f15_ded4e53b4167 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/8ecf2c14-869a-46af-9f15-ded4e53b4167", false, 0);
                }
            }
            /// <summary>
            /// This term's last segment is the single character "9", so the property is just _9. It
            /// still needs the leading underscore, since "9" alone is not a valid identifier. It is
            /// the one entry here whose segment is not in the long hyphenated form.
            /// </summary>
            public static string _9 {
                get {
                    // The key is "Story/Subtitles/9". Because the segment is so short, a typo that
                    // turns it into another short key, such as "Story/Subtitles/8", would still
                    // compile and would silently fetch that other term.
                    return ScriptLocalization.Get ("Story/Subtitles/9", false, 0);
                }
            }
            /// <summary>
            /// Entries run in ascending order of the term's last segment, compared character by
            /// character. Here _9 comes before _9198fb28_9238_401f_b88b_58f87d83489e because "9" is
            /// a prefix of "9198fb28-…", and a shorter prefix sorts first. Declaration order has no
            /// effect at runtime, and it only matters for finding an entry.
            /// </summary>
            public static string _9198fb28_9238_401f_b88b_58f87d83489e {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9198fb28-9238-401f-b88b-58f87d83489e", false, 0);
                }
            }
            public static string _91ca8381_0be7_4949_8ac3_950d800fc0cc {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/91ca8381-0be7-4949-8ac3-950d800fc0cc", false, 0);
                }
            }
            public static string _91d47e48_a349_49ea_86e1_147e76444a6f {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/91d47e48-a349-49ea-86e1-147e76444a6f", false, 0);
                }
            }
            public static string _925a885c_e18e_4bb1_b2c0_182ddf9d6fa7 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/925a885c-e18e-4bb1-b2c0-182ddf9d6fa7", false, 0);
                }
            }
            /// <summary>
            /// Story_Subtitles is partial, so every member name across all its declarations must be
            /// unique. Declaring a second _93152455_494a_4110_9d0a_fa5056986f75 anywhere in the
            /// class is a compile error, while a second property returning the same term under a
            /// different name would compile.
            /// </summary>
            public static string _93152455_494a_4110_9d0a_fa5056986f75 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/93152455-494a-4110-9d0a-fa5056986f75", false, 0);
                }
            }
            public static string _937d90e2_e02b_432c_8e8e_6ca17a31f164 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/937d90e2-e02b-432c-8e8e-6ca17a31f164", false, 0);
                }
            }
            public static string _93a7c87c_dc33_4ba7_8a11_20a6e3af92f3 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/93a7c87c-dc33-4ba7-8a11-20a6e3af92f3", false, 0);
                }
            }
            public static string _93abd651_d5bb_4c3e_9e7f_1c6059b078e6 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/93abd651-d5bb-4c3e-9e7f-1c6059b078e6", false, 0);
                }
            }
            public static string _93b2b102_a0f6_4e22_9426_a155c8cb6032 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/93b2b102-a0f6-4e22-9426-a155c8cb6032", false, 0);
                }
            }
            public static string _94f1a279_be75_4f2b_8397_b49cafc1887c {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/94f1a279-be75-4f2b-8397-b49cafc1887c", false, 0);
                }
            }
            public static string _94f77260_1018_4757_9cac_0bb81019ec14 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/94f77260-1018-4757-9cac-0bb81019ec14", false, 0);
                }
            }
            /// <summary>
            /// Hyphens become underscores wherever they fall, even when a group is all zeros and
            /// digits. "95089c59-0072-4871-8df6-c7712a86abb7" gives
            /// _95089c59_0072_4871_8df6_c7712a86abb7. Digits after the first character need no
            /// escaping, so only the leading underscore is added.
            /// </summary>
            public static string _95089c59_0072_4871_8df6_c7712a86abb7 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/95089c59-0072-4871-8df6-c7712a86abb7", false, 0);
                }
            }
            public static string _951b65a0_f4ad_44c8_86bc_38e5840e47e9 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/951b65a0-f4ad-44c8-86bc-38e5840e47e9", false, 0);
                }
            }
            public static string _9546a3b1_bbdc_4350_9899_4780f4e9f08f {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9546a3b1-bbdc-4350-9899-4780f4e9f08f", false, 0);
                }
            }
            public static string _9721cfb2_bbf2_4336_9587_70ef01efa1a0 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9721cfb2-bbf2-4336-9587-70ef01efa1a0", false, 0);
                }
            }
            public static string _9727dbe8_509a_4599_ba7d_bdfb824ae37d {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9727dbe8-509a-4599-ba7d-bdfb824ae37d", false, 0);
                }
            }
            public static string _974f6aed_1a04_4f2c_9e50_be922b34a7c9 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/974f6aed-1a04-4f2c-9e50-be922b34a7c9", false, 0);
                }
            }
            public static string _977141b5_3572_46b3_989b_139b14e526e0 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/977141b5-3572-46b3-989b-139b14e526e0", false, 0);
                }
            }
            public static string _97ea74cb_8dec_4875_b353_e27dc7fd0610 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/97ea74cb-8dec-4875-b353-e27dc7fd0610", false, 0);
                }
            }
            public static string _98a54ad5_5ba7_4222_9056_ee434ff84105 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/98a54ad5-5ba7-4222-9056-ee434ff84105", false, 0);
                }
            }
            public static string _98d199f2_2f0b_4dac_a57f_4f76c28d4538 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/98d199f2-2f0b-4dac-a57f-4f76c28d4538", false, 0);
                }
            }
            public static string _990db265_45c2_490a_806a_b0c9ed2dbdb1 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/990db265-45c2-490a-806a-b0c9ed2dbdb1", false, 0);
                }
            }
            /// <summary>
            /// Ordering compares characters, not numbers, and digits sort before letters.
            /// _990db265_… therefore precedes _9a3f60d0_…, since after the shared "9" the next
            /// characters are '9' and 'a', and '9' comes first.
            /// </summary>
            public static string _9a3f60d0_35fc_41d7_8f8f_fe743ea42d23 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9a3f60d0-35fc-41d7-8f8f-fe743ea42d23", false, 0);
                }
            }
            public static string _9a6ed506_29cb_41d2_bcaf_ceffa1eb17cd {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9a6ed506-29cb-41d2-bcaf-ceffa1eb17cd", false, 0);
                }
            }
            public static string _9ad84ec4_e044_4e57_97bc_ae7686c4c935 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9ad84ec4-e044-4e57-97bc-ae7686c4c935", false, 0);
                }
            }
            public static string _9b0fa3f5_9af0_4ca3_b8c8_54d79d8c2817 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9b0fa3f5-9af0-4ca3-b8c8-54d79d8c2817", false, 0);
                }
            }
            public static string _9b82ed36_ee05_4685_b156_e1e0c1fdcdb0 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9b82ed36-ee05-4685-b156-e1e0c1fdcdb0", false, 0);
                }
            }
            public static string _9c835737_6d38_4246_88ed_892d470f48de {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9c835737-6d38-4246-88ed-892d470f48de", false, 0);
                }
            }
            public static string _9c9bcb3b_acb1_4ae3_bd22_a7adbd3720ec {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9c9bcb3b-acb1-4ae3-bd22-a7adbd3720ec", false, 0);
                }
            }
            public static string _9ca31f86_29ac_4a0a_a976_8fde4dda4b67 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9ca31f86-29ac-4a0a-a976-8fde4dda4b67", false, 0);
                }
            }
            public static string _9cee0f33_fddd_41db_be6e_0b96fad41b4b {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9cee0f33-fddd-41db-be6e-0b96fad41b4b", false, 0);
                }
            }
            public static string _9cf58b18_4e9b_4992_bd85_2a1f5a80fff8 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9cf58b18-4e9b-4992-bd85-2a1f5a80fff8", false, 0);
                }
            }
            public static string _9d439a87_0843_4d04_936f_8f2139f52990 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9d439a87-0843-4d04-936f-8f2139f52990", false, 0);
                }
            }
            public static string _9d89d867_d442_46d5_94dc_e0e379068e60 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9d89d867-d442-46d5-94dc-e0e379068e60", false, 0);
                }
            }
            public static string _9db740a0_3c66_4853_b66e_cc11e2a39890 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9db740a0-3c66-4853-b66e-cc11e2a39890", false, 0);
                }
            }
            public static string _9e531178_c2a5_4907_8fb7_8d0ea8098ee2 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9e531178-c2a5-4907-8fb7-8d0ea8098ee2", false, 0);
                }
            }
            /// <summary>
            /// This is the last entry whose segment starts with a digit. The next one, a0459cf2_…,
            /// starts with a letter, and '9' sorts before 'a', so the digit-led entries form one
            /// block ahead of the letter-led ones.
            /// </summary>
            public static string _9f53ea9e_4218_4136_939b_a82e6e9524ee {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/9f53ea9e-4218-4136-939b-a82e6e9524ee", false, 0);
                }
            }
            /// <summary>
            /// Once a segment starts with a letter, no leading underscore is needed. So
            /// "a0459cf2-e158-487e-9e74-63c5fe0301a4" becomes a0459cf2_e158_487e_9e74_63c5fe0301a4
            /// with only the hyphens swapped. Adding an underscore here would still compile, but it
            /// would change the name every caller must use.
            /// </summary>
            public static string a0459cf2_e158_487e_9e74_63c5fe0301a4 {
                get {
                    // Every getter repeats the prefix "Story/Subtitles/" in full. A misspelled
                    // prefix in one getter compiles like any other string, and it sends only that
                    // property to a different term.
                    return ScriptLocalization.Get ("Story/Subtitles/a0459cf2-e158-487e-9e74-63c5fe0301a4", false, 0);
                }
            }
            public static string a09dfcca_bcdb_4871_8f67_440105f26a14 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a09dfcca-bcdb-4871-8f67-440105f26a14", false, 0);
                }
            }
            public static string a0e25388_41f6_4d22_9e21_79e71371959e {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a0e25388-41f6-4d22-9e21-79e71371959e", false, 0);
                }
            }
            public static string a1fcb708_86ae_4fbb_a326_c0ab2ad39f61 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a1fcb708-86ae-4fbb-a326-c0ab2ad39f61", false, 0);
                }
            }
            /// <summary>
            /// Removing or renaming a property such as this one breaks, at compile time, any caller
            /// that names it. Changing only the string inside it breaks nothing at compile time and
            /// changes which term is fetched.
            /// </summary>
            public static string a26b2f4f_da1a_449b_a8d0_034f0c46e5d6 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a26b2f4f-da1a-449b-a8d0-034f0c46e5d6", false, 0);
                }
            }
            public static string a2733af8_89dc_4983_8863_c1edc4042c71 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a2733af8-89dc-4983-8863-c1edc4042c71", false, 0);
                }
            }
            public static string a2be6db6_62ae_4d34_83f2_6c835b8cffc6 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a2be6db6-62ae-4d34-83f2-6c835b8cffc6", false, 0);
                }
            }
            public static string a2ce01c6_bf49_4516_941f_a75357fe68b9 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a2ce01c6-bf49-4516-941f-a75357fe68b9", false, 0);
                }
            }
            public static string a371d656_aae2_47e3_baa7_6dc4553858a8 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a371d656-aae2-47e3-baa7-6dc4553858a8", false, 0);
                }
            }
            public static string a3af0b4d_5e92_4220_b63e_3a09117521b3 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a3af0b4d-5e92-4220-b63e-3a09117521b3", false, 0);
                }
            }
            public static string a3f235a3_6fe4_411f_a645_f9a003d40908 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a3f235a3-6fe4-411f-a645-f9a003d40908", false, 0);
                }
            }
            public static string a4254a7a_797a_43ff_9ee5_9726d862b609 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a4254a7a-797a-43ff-9ee5-9726d862b609", false, 0);
                }
            }
            public static string a53628d2_4551_4174_8fce_a80198f988c2 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a53628d2-4551-4174-8fce-a80198f988c2", false, 0);
                }
            }
            public static string a5742749_26a1_457c_a4fc_55d4759ff08a {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a5742749-26a1-457c-a4fc-55d4759ff08a", false, 0);
                }
            }
            public static string a630bf6c_079c_4174_a92d_d9a144d68927 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a630bf6c-079c-4174-a92d-d9a144d68927", false, 0);
                }
            }
            public static string a632be6d_033f_458c_99d6_d1f682f9183b {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a632be6d-033f-458c-99d6-d1f682f9183b", false, 0);
                }
            }
            public static string a723e698_06df_4a86_984a_820349f96372 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a723e698-06df-4a86-984a-820349f96372", false, 0);
                }
            }
            public static string a72d263f_9595_4ce3_9919_dfecbcad9a08 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a72d263f-9595-4ce3-9919-dfecbcad9a08", false, 0);
                }
            }
            public static string a7d4fe8a_56b7_47b2_916e_8c6e4c800312 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a7d4fe8a-56b7-47b2-916e-8c6e4c800312", false, 0);
                }
            }
            public static string a7f8e6e9_e822_471c_99bd_dce68f79a74b {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a7f8e6e9-e822-471c-99bd-dce68f79a74b", false, 0);
                }
            }
            public static string a80dfbe5_b7ce_4597_8ece_163f7634c3b0 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a80dfbe5-b7ce-4597-8ece-163f7634c3b0", false, 0);
                }
            }
            public static string a8327f5a_dbcd_4586_83e0_daa48d4cd67d {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a8327f5a-dbcd-4586-83e0-daa48d4cd67d", false, 0);
                }
            }
            public static string a86a8c26_26ae_493e_a115_ee3abe9961ce {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a86a8c26-26ae-493e-a115-ee3abe9961ce", false, 0);
                }
            }
            public static string a88dbbf9_2351_435e_b795_77d4c91ecede {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a88dbbf9-2351-435e-b795-77d4c91ecede", false, 0);
                }
            }
            public static string a943579a_f562_4490_8dcb_82c07e17aa9d {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a943579a-f562-4490-8dcb-82c07e17aa9d", false, 0);
                }
            }
            public static string a96e909f_f6cb_4233_a65b_687a7fc34e68 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a96e909f-f6cb-4233-a65b-687a7fc34e68", false, 0);
                }
            }
            public static string a9efee6b_cba5_4d40_ac98_c7160c68a88a {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/a9efee6b-cba5-4d40-ac98-c7160c68a88a", false, 0);
                }
            }
            public static string aa36d142_480c_485d_b63f_b7bd2ba91f2a {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/aa36d142-480c-485d-b63f-b7bd2ba91f2a", false, 0);
                }
            }
            public static string aa5cd9c7_75a1_4fea_bb9d_3163a012f4fe {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/aa5cd9c7-75a1-4fea-bb9d-3163a012f4fe", false, 0);
                }
            }
            /// <summary>
            /// aa9d56f7_… comes before aaaab3a2_… because the two first differ at the third
            /// character, '9' against 'a', and digits sort before letters. This shows that the
            /// order follows characters, not the numeric value of the hex groups.
            /// </summary>
            public static string aa9d56f7_abd7_4157_8c26_decff5142237 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/aa9d56f7-abd7-4157-8c26-decff5142237", false, 0);
                }
            }
            public static string aaaab3a2_5162_4fca_a29c_977bcacd8dea {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/aaaab3a2-5162-4fca-a29c-977bcacd8dea", false, 0);
                }
            }
            public static string ab52314c_483b_4578_8c4d_691c5a4b8ea2 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/ab52314c-483b-4578-8c4d-691c5a4b8ea2", false, 0);
                }
            }
            /// <summary>
            /// ab55017d_… and the next entry, ab558f0e_…, share "ab55" and first differ at the
            /// fifth character, '0' against '8'. That is why this one comes first despite the close
            /// match.
            /// </summary>
            public static string ab55017d_23fb_4e00_949d_5ed7158c82d0 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/ab55017d-23fb-4e00-949d-5ed7158c82d0", false, 0);
                }
            }
            public static string ab558f0e_e9ef_4deb_9a8d_9e478a2687ef {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/ab558f0e-e9ef-4deb-9a8d-9e478a2687ef", false, 0);
                }
            }
            public static string aba07073_4df2_40c1_a270_62bc9c2ddfc2 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/aba07073-4df2-40c1-a270-62bc9c2ddfc2", false, 0);
                }
            }
            /// <summary>
            /// To add a term while keeping the order, compare its last segment character by
            /// character with its neighbours. For example, a segment starting "ac6" would go after
            /// ac5411ad_… and before ac762947_…, because '5' &lt; '6' &lt; '7' at the third
            /// character.
            /// </summary>
            public static string ac5411ad_ba70_4621_bba5_8b026f0498f5 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/ac5411ad-ba70-4621-bba5-8b026f0498f5", false, 0);
                }
            }
            public static string ac762947_41a3_4334_b77f_9b9d728090ae {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/ac762947-41a3-4334-b77f-9b9d728090ae", false, 0);
                }
            }
            public static string ac889db6_4634_4178_97a1_e8d5275d78ca {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/ac889db6-4634-4178-97a1-e8d5275d78ca", false, 0);
                }
            }
            public static string ad4a0733_9028_457e_ba15_ed8c3757b43e {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/ad4a0733-9028-457e-ba15-ed8c3757b43e", false, 0);
                }
            }
            public static string adad61c8_60d5_4a87_b5c4_93519bb2b6b7 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/adad61c8-60d5-4a87-b5c4-93519bb2b6b7", false, 0);
                }
            }
            public static string ae85392f_ce9a_40a9_96ba_de15e2ce3e7b {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/ae85392f-ce9a-40a9-96ba-de15e2ce3e7b", false, 0);
                }
            }
            public static string aef6795d_9a6b_4982_b6c1_04fcac274fca {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/aef6795d-9a6b-4982-b6c1-04fcac274fca", false, 0);
                }
            }
            public static string af29e1e9_3a21_429b_859b_0cbdc170cfa3 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/af29e1e9-3a21-429b-859b-0cbdc170cfa3", false, 0);
                }
            }
            public static string af5285bc_158d_4a2f_81fe_62f6a063e704 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/af5285bc-158d-4a2f-81fe-62f6a063e704", false, 0);
                }
            }
            public static string aff32ea9_31f3_4c69_ad72_04dd25345b98 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/aff32ea9-31f3-4c69-ad72-04dd25345b98", false, 0);
                }
            }
            /// <summary>
            /// The entries whose segments start with 'b' begin here and continue up to bfa71bc7_….
            /// Within this block the second character decides first: '0' entries such as
            /// b028fa0f_…, b07562b6_… and b0f2ee24_… come before '1' entries such as b161b718_….
            /// </summary>
            public static string b028fa0f_ab9a_4e05_bbf1_eda19aa42777 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b028fa0f-ab9a-4e05-bbf1-eda19aa42777", false, 0);
                }
            }
            public static string b07562b6_d131_4669_a898_5e9b2dc758ad {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b07562b6-d131-4669-a898-5e9b2dc758ad", false, 0);
                }
            }
            public static string b0f2ee24_b4dc_4ef9_99c1_1b180f571594 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b0f2ee24-b4dc-4ef9-99c1-1b180f571594", false, 0);
                }
            }
            public static string b161b718_cf7a_470e_804e_5adb445d97f0 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b161b718-cf7a-470e-804e-5adb445d97f0", false, 0);
                }
            }
            public static string b22b1706_6db6_4724_ac4f_c3e0cf7a3690 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b22b1706-6db6-4724-ac4f-c3e0cf7a3690", false, 0);
                }
            }
            public static string b2342757_639a_419a_8551_eaebeae0d2ba {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b2342757-639a-419a-8551-eaebeae0d2ba", false, 0);
                }
            }
            public static string b3f7c873_6ca3_4b0b_88da_4fc28cfb1034 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b3f7c873-6ca3-4b0b-88da-4fc28cfb1034", false, 0);
                }
            }
            public static string b4787068_e545_45d8_ac03_18d56ea23dda {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b4787068-e545-45d8-ac03-18d56ea23dda", false, 0);
                }
            }
            public static string b4bd666a_85e3_4182_abb4_82b097b58c2d {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b4bd666a-85e3-4182-abb4-82b097b58c2d", false, 0);
                }
            }
            public static string b5063343_69ff_4e7c_9725_cd1e10329af2 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b5063343-69ff-4e7c-9725-cd1e10329af2", false, 0);
                }
            }
            public static string b697d377_3d1d_4a74_9c0a_e3ae7fad1065 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b697d377-3d1d-4a74-9c0a-e3ae7fad1065", false, 0);
                }
            }
            public static string b7a48fb7_3fcb_4b44_bc83_8ae517b7bbdd {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b7a48fb7-3fcb-4b44-bc83-8ae517b7bbdd", false, 0);
                }
            }
            public static string b8f489dd_4a10_40a2_9ca0_94fe319b07cd {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b8f489dd-4a10-40a2-9ca0-94fe319b07cd", false, 0);
                }
            }
            public static string b96f9697_b58d_481e_ad84_2e46761c8b60 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b96f9697-b58d-481e-ad84-2e46761c8b60", false, 0);
                }
            }
            public static string b9e9e11e_834f_4b04_ab61_c9a757d21787 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/b9e9e11e-834f-4b04-ab61-c9a757d21787", false, 0);
                }
            }
            public static string ba5bc137_c999_4d71_a496_3bc7d4939b75 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/ba5bc137-c999-4d71-a496-3bc7d4939b75", false, 0);
                }
            }
            /// <summary>
            /// A segment can be made of hex letters for its whole first group, as with "babe0046".
            /// It stays a valid identifier without an underscore because it starts with a letter,
            /// and it sorts after ba5bc137_… because 'b' follows '5' at the third character.
            /// </summary>
            public static string babe0046_f5ff_4174_9714_c319d2e21af3 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/babe0046-f5ff-4174-9714-c319d2e21af3", false, 0);
                }
            }
            public static string baf9be4f_ef3d_43e7_b4e4_39ce4728a873 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/baf9be4f-ef3d-43e7-b4e4-39ce4728a873", false, 0);
                }
            }
            public static string bb9067b3_c0a9_48a9_a577_777c0f0c5408 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bb9067b3-c0a9-48a9-a577-777c0f0c5408", false, 0);
                }
            }
            public static string bbdbb1d8_22cb_41a1_a881_05b550bbc9b9 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bbdbb1d8-22cb-41a1-a881-05b550bbc9b9", false, 0);
                }
            }
            public static string bbebb950_bfde_438f_b12f_06349bf695a5 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bbebb950-bfde-438f-b12f-06349bf695a5", false, 0);
                }
            }
            public static string bc25f259_1277_4e7e_b8a0_6d6154d5dccb {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bc25f259-1277-4e7e-b8a0-6d6154d5dccb", false, 0);
                }
            }
            public static string bc34862b_f172_4ca3_8b05_8d032adc589b {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bc34862b-f172-4ca3-8b05-8d032adc589b", false, 0);
                }
            }
            public static string bc76d22e_6bc5_4db7_8d30_5dc399341346 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bc76d22e-6bc5-4db7-8d30-5dc399341346", false, 0);
                }
            }
            public static string bcc8881b_9926_4f54_9362_ce0b2d7014c2 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bcc8881b-9926-4f54-9362-ce0b2d7014c2", false, 0);
                }
            }
            public static string bdd1fdb0_f506_4ad1_b4ab_7a1acf6a83ba {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bdd1fdb0-f506-4ad1-b4ab-7a1acf6a83ba", false, 0);
                }
            }
            public static string bdf28a10_3c00_4f7c_9d22_712852acc062 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bdf28a10-3c00-4f7c-9d22-712852acc062", false, 0);
                }
            }
            public static string be6db4d2_af8f_4f82_a942_b840e9f2f05f {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/be6db4d2-af8f-4f82-a942-b840e9f2f05f", false, 0);
                }
            }
            public static string beb24558_04e2_40bc_a91a_7701ee5ad0b6 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/beb24558-04e2-40bc-a91a-7701ee5ad0b6", false, 0);
                }
            }
            /// <summary>
            /// bebc7839_… precedes bef40f63_… because, after the shared "be", the third characters
            /// are 'b' and 'f'. It follows beb24558_… because the fourth characters are 'c' and
            /// '2', and digits come before letters.
            /// </summary>
            public static string bebc7839_4db7_4293_b086_0e84d5c95264 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bebc7839-4db7-4293-b086-0e84d5c95264", false, 0);
                }
            }
            public static string bef40f63_fab9_423d_bebe_defc0fae6ac8 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bef40f63-fab9-423d-bebe-defc0fae6ac8", false, 0);
                }
            }
            public static string bfa71bc7_5b0a_46bd_b5c4_6b362e118bcb {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/bfa71bc7-5b0a-46bd-b5c4-6b362e118bcb", false, 0);
                }
            }
            /// <summary>
            /// The entries whose segments start with 'c' begin here and run to the end of the
            /// class. As in the other blocks, the name is the segment with hyphens swapped for
            /// underscores, and no prefix is needed.
            /// </summary>
            public static string c046dc47_eefc_4e27_8451_3956592f3f4c {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c046dc47-eefc-4e27-8451-3956592f3f4c", false, 0);
                }
            }
            public static string c0b5aa56_34c4_43fb_a1a4_bf17cdbc6376 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c0b5aa56-34c4-43fb-a1a4-bf17cdbc6376", false, 0);
                }
            }
            public static string c17cdcc8_e3e9_4b45_a0e4_bf6bdc41b9e8 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c17cdcc8-e3e9-4b45-a0e4-bf6bdc41b9e8", false, 0);
                }
            }
            public static string c1e16890_b09b_4f77_aa72_9703544c0231 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c1e16890-b09b-4f77-aa72-9703544c0231", false, 0);
                }
            }
            public static string c3524797_883d_4456_a6ad_c43edfeff67a {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c3524797-883d-4456-a6ad-c43edfeff67a", false, 0);
                }
            }
            public static string c3620bda_e145_4c23_a147_f5799d7b27c2 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c3620bda-e145-4c23-a147-f5799d7b27c2", false, 0);
                }
            }
            public static string c38b1537_9dda_4ba8_9163_5165511ccae3 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c38b1537-9dda-4ba8-9163-5165511ccae3", false, 0);
                }
            }
            /// <summary>
            /// c3a9bba5_… comes before c3aaa6f5_… because they first differ at the fourth
            /// character, '9' against 'a'. Both come after c38b1537_…, where the third character
            /// '8' is smaller than 'a'.
            /// </summary>
            public static string c3a9bba5_7a6a_4702_8454_2710921f8451 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c3a9bba5-7a6a-4702-8454-2710921f8451", false, 0);
                }
            }
            public static string c3aaa6f5_8008_4d73_978b_073ceaff251f {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c3aaa6f5-8008-4d73-978b-073ceaff251f", false, 0);
                }
            }
            public static string c40043a5_2c13_403a_8f10_e571a01a490b {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c40043a5-2c13-403a-8f10-e571a01a490b", false, 0);
                }
            }
            public static string c41bd8a7_4935_4067_9377_028077d06948 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c41bd8a7-4935-4067-9377-028077d06948", false, 0);
                }
            }
            public static string c461992e_99ed_4571_93be_69125539e547 {
                get {
                    return ScriptLocalization.Get ("Story/Subtitles/c461992e-99ed-4571-93be-69125539e547", false, 0);
                }
            }
            /// <summary>
            /// This is the last entry. A new term whose segment sorts after "c474ca7d-…", such as
            /// one starting "c5" or "d", would be appended below it to keep the ascending order.
            /// </summary>
            public static string c474ca7d_e210_4571_ad32_4448a717607e {
                get {
                    // The string from Get is handed straight back, with no trimming, formatting or
                    // fallback added here. Whatever Get does for an unknown term, or for the two
                    // option arguments, is what every caller of this property receives.
                    return ScriptLocalization.Get ("Story/Subtitles/c474ca7d-e210-4571-ad32-4448a717607e", false, 0);
                }
            }
        }
    }
}
