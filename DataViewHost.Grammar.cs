/*
 * Rebuilds a SpeechLib (SAPI automation) recognition grammar from the preset tables in
 * MainForm.Presets, with one rule for each category: podcast, playlist, radio, rssfeed, webpage,
 * document, traffic, weather and stocks. BuildGrammar disables the grammar and then handles each
 * non-empty table the same way. It finds or adds the rule, clears it, links a fixed set of lead-in
 * phrases from the rule's initial state to a name state, adds one transition per preset name, and
 * commits. Traffic and stocks add a third state so that a trailing word can follow the name.
 * Finally it clears the rules of empty tables, commits, activates the rules and enables the
 * grammar. It returns true only when that whole sequence completes.
 */
using Microsoft.Win32;
using SpeechLib;
using System;
using System.CodeDom.Compiler;
using System.Drawing.Text;
using System.Media;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Timers;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml.Serialization;

    internal partial class DataViewHost : UserControl
    {
        // Methods

        internal bool BuildGrammar(ref ISpeechRecoGrammar grammar, int key, ref string errorMessage, int ruleIdBase)
        {
            // Any key other than this exact value makes the method return false at once, leaving
            // grammar and errorMessage untouched.
            if (key != 33857742)
            {
                return false;
            }
            // errorMessage is reset before any other check, so a caller that sees false from the
            // null-grammar check below gets this reset value, not a leftover message.
            errorMessage = StringDecoder.DecodeText("");
            // A null grammar is rejected only after the reset above and before any COM call, so
            // nothing is disabled or changed in this case.
            if (grammar == null)
            {
                return false;
            }
            // These locals only hold the rule found or added within each category block; none is
            // read after its own block.
            ISpeechGrammarRule podcastRule = null;
            ISpeechGrammarRule playlistRule = null;
            ISpeechGrammarRule radioRule = null;
            ISpeechGrammarRule rssRule = null;
            ISpeechGrammarRule webpageRule = null;
            ISpeechGrammarRule documentRule = null;
            ISpeechGrammarRule trafficRule = null;
            ISpeechGrammarRule weatherRule = null;
            ISpeechGrammarRule stocksRule = null;
            // The grammar stays disabled for the whole rebuild and is enabled again only on the
            // success path at the end, so any early return false below leaves it disabled.
            grammar.State = SpeechGrammarState.SGSDisabled;
            // A category with no rows is skipped here. A rule left from an earlier build is cleared
            // after the last category below, so its old words are no longer recognised.
            if (this.MainForm.Presets.podcast.Rows.Count > 0)
            {
                // Looks up an existing podcast rule by the fixed id 5710 so that a repeated build
                // reuses it instead of adding a second rule.
                podcastRule = grammar.Rules.FindRule(5710);
                if (podcastRule == null)
                {
                    // When no rule is found, a new one is added with this.RuleAttributes and the
                    // id ruleIdBase plus 10; for example, ruleIdBase 100 gives id 110.
                    podcastRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓙᓘᓍᓌᓊᓜᓝᒻᓞᓕᓎ"), this.RuleAttributes, ruleIdBase + 10);
                    if (podcastRule == null)
                    {
                        // A failed Add stops the whole build here, so categories after this one
                        // are not rebuilt and the grammar remains disabled.
                        errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᒹᓘᓍᓌᓊᓜᓝᒉᓛᓞᓕᓎᒗ");
                        return false;
                    }
                }
                // Clear drops every state and transition built earlier in this rule, so each build
                // starts from an empty rule instead of piling new words onto old ones.
                podcastRule.Clear();
                // The interop signature of AddWordTransition takes its property value by ref as
                // object, so a local object variable is needed; the same one is passed to every
                // transition in this block.
                object emptyValue = StringDecoder.DecodeText("");
                ISpeechGrammarRuleState initialState = podcastRule.InitialState;
                // The rule path has two steps: InitialState is where recognition enters, and
                // nameState is the one extra state that every lead-in phrase leads to.
                ISpeechGrammarRuleState nameState = podcastRule.AddState();
                // Each of the three lead-in phrases goes from the initial state to nameState with
                // weight 1. An utterance must therefore begin with exactly one of them before a
                // preset name can follow.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒹᓕᓊᓢ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒵᓒᓜᓝᓎᓗᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                // Rows.Count is read again on every pass, so the bound follows the table as it is
                // at each step of the loop.
                for (int i = 0; i < this.MainForm.Presets.podcast.Rows.Count; i++)
                {
                    try
                    {
                        // A row for which IsNull reports the checked column empty is deleted
                        // instead of being given a word transition.
                        if (this.MainForm.Presets.podcast[i].IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")))
                        {
                            this.MainForm.Presets.podcast[i].Delete();
                        }
                        else
                        {
                            // Each name, after MainForm.NormalizeText, becomes a transition from
                            // nameState with a null destination, which ends the rule. A full match
                            // is therefore one lead-in phrase followed by one preset name.
                            nameState.AddWordTransition(null, this.MainForm.NormalizeText(this.MainForm.Presets.podcast[i].name), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                        }
                    }
                    catch (Exception exception)
                    {
                        // An exception from one row is logged together with its text, and the loop
                        // goes on to the next row, so one bad row does not stop the rest of the
                        // table from being added.
                        Logger.Log(StringDecoder.DecodeText("ᒹᓘᓍᓌᓊᓜᓝᒰᓛᓊᓖᓖᓊᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
                    }
                }
                // Commit compiles the changes to this rule into the grammar. It runs only when the
                // table had rows, because the whole block is skipped otherwise.
                grammar.Rules.Commit();
            }
            // The playlist block follows the podcast pattern step for step, with id 5720 and
            // ruleIdBase plus 20.
            if (this.MainForm.Presets.playlist.Rows.Count > 0)
            {
                playlistRule = grammar.Rules.FindRule(5720);
                if (playlistRule == null)
                {
                    // The same find-or-add rule applies: a null result here sets errorMessage and
                    // ends the build with the grammar still disabled.
                    playlistRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓙᓕᓊᓢᓕᓒᓜᓝᒻᓞᓕᓎ"), this.RuleAttributes, ruleIdBase + 20);
                    if (playlistRule == null)
                    {
                        errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᒹᓕᓊᓢᓕᓒᓜᓝᒉᓛᓞᓕᓎᒗ");
                        return false;
                    }
                }
                playlistRule.Clear();
                object emptyValue = StringDecoder.DecodeText("");
                ISpeechGrammarRuleState initialState = playlistRule.InitialState;
                ISpeechGrammarRuleState nameState = playlistRule.AddState();
                // Playlist uses the same three lead-in phrases as podcast, each leading to its own
                // nameState.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒹᓕᓊᓢ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒵᓒᓜᓝᓎᓗᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                for (int i = 0; i < this.MainForm.Presets.playlist.Rows.Count; i++)
                {
                    try
                    {
                        if (this.MainForm.Presets.playlist[i].IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")))
                        {
                            this.MainForm.Presets.playlist[i].Delete();
                        }
                        else
                        {
                            // Playlist names end the rule directly, exactly as podcast names do.
                            nameState.AddWordTransition(null, this.MainForm.NormalizeText(this.MainForm.Presets.playlist[i].name), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                        }
                    }
                    catch (Exception exception2)
                    {
                        Logger.Log(StringDecoder.DecodeText("ᒹᓕᓊᓢᓕᓒᓜᓝᒰᓛᓊᓖᓖᓊᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception2.ToString());
                    }
                }
                grammar.Rules.Commit();
            }
            // The radio block repeats the pattern with id 5730 and ruleIdBase plus 30.
            if (this.MainForm.Presets.radio.Rows.Count > 0)
            {
                radioRule = grammar.Rules.FindRule(5730);
                if (radioRule == null)
                {
                    radioRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓛᓊᓍᓒᓘᒻᓞᓕᓎ"), this.RuleAttributes, ruleIdBase + 30);
                    if (radioRule == null)
                    {
                        errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᒻᓊᓍᓒᓘᒉᓛᓞᓕᓎᒗ");
                        return false;
                    }
                }
                radioRule.Clear();
                object emptyValue = StringDecoder.DecodeText("");
                ISpeechGrammarRuleState initialState = radioRule.InitialState;
                ISpeechGrammarRuleState nameState = radioRule.AddState();
                // Radio uses the same three lead-in phrases as podcast and playlist.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒹᓕᓊᓢ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒵᓒᓜᓝᓎᓗᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                for (int i = 0; i < this.MainForm.Presets.radio.Rows.Count; i++)
                {
                    try
                    {
                        if (this.MainForm.Presets.radio[i].IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")))
                        {
                            this.MainForm.Presets.radio[i].Delete();
                        }
                        else
                        {
                            nameState.AddWordTransition(null, this.MainForm.NormalizeText(this.MainForm.Presets.radio[i].name), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                        }
                    }
                    catch (Exception exception3)
                    {
                        Logger.Log(StringDecoder.DecodeText("ᒻᓊᓍᓒᓘᒰᓛᓊᓖᓖᓊᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception3.ToString());
                    }
                }
                grammar.Rules.Commit();
            }
            // The rssfeed block repeats the pattern with id 5740 and ruleIdBase plus 40.
            if (this.MainForm.Presets.rssfeed.Rows.Count > 0)
            {
                rssRule = grammar.Rules.FindRule(5740);
                if (rssRule == null)
                {
                    rssRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓛᓜᓜᒻᓞᓕᓎ"), this.RuleAttributes, ruleIdBase + 40);
                    if (rssRule == null)
                    {
                        errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᒻᒼᒼᒉᓛᓞᓕᓎᒗ");
                        return false;
                    }
                }
                rssRule.Clear();
                object emptyValue = StringDecoder.DecodeText("");
                ISpeechGrammarRuleState initialState = rssRule.InitialState;
                ISpeechGrammarRuleState nameState = rssRule.AddState();
                // The rssfeed rule has a different set of three lead-in phrases from the podcast,
                // playlist and radio rules. The last one matches the text the earlier blocks also
                // use.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒻᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒻᓎᓊᓍᒉᓖᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                for (int i = 0; i < this.MainForm.Presets.rssfeed.Rows.Count; i++)
                {
                    try
                    {
                        if (this.MainForm.Presets.rssfeed[i].IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")))
                        {
                            this.MainForm.Presets.rssfeed[i].Delete();
                        }
                        else
                        {
                            nameState.AddWordTransition(null, this.MainForm.NormalizeText(this.MainForm.Presets.rssfeed[i].name), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                        }
                    }
                    catch (Exception exception4)
                    {
                        Logger.Log(StringDecoder.DecodeText("ᒻᓜᓜᒯᓎᓎᓍᒰᓛᓊᓖᓖᓊᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception4.ToString());
                    }
                }
                grammar.Rules.Commit();
            }
            // The webpage block repeats the pattern with id 5750 and ruleIdBase plus 50, and uses
            // the same lead-in phrases as rssfeed.
            if (this.MainForm.Presets.webpage.Rows.Count > 0)
            {
                webpageRule = grammar.Rules.FindRule(5750);
                if (webpageRule == null)
                {
                    webpageRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓠᓎᓋᒻᓞᓕᓎ"), this.RuleAttributes, ruleIdBase + 50);
                    if (webpageRule == null)
                    {
                        errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᓀᓎᓋᓙᓊᓐᓎᒉᓛᓞᓕᓎᒗ");
                        return false;
                    }
                }
                webpageRule.Clear();
                object emptyValue = StringDecoder.DecodeText("");
                ISpeechGrammarRuleState initialState = webpageRule.InitialState;
                ISpeechGrammarRuleState nameState = webpageRule.AddState();
                // These three lead-in phrases are the same ones the rssfeed rule uses.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒻᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒻᓎᓊᓍᒉᓖᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                for (int i = 0; i < this.MainForm.Presets.webpage.Rows.Count; i++)
                {
                    try
                    {
                        if (this.MainForm.Presets.webpage[i].IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")))
                        {
                            this.MainForm.Presets.webpage[i].Delete();
                        }
                        else
                        {
                            nameState.AddWordTransition(null, this.MainForm.NormalizeText(this.MainForm.Presets.webpage[i].name), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                        }
                    }
                    catch (Exception exception5)
                    {
                        Logger.Log(StringDecoder.DecodeText("ᓀᓎᓋᒹᓊᓐᓎᒰᓛᓊᓖᓖᓊᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception5.ToString());
                    }
                }
                grammar.Rules.Commit();
            }
            // The document block repeats the pattern with id 5760 and ruleIdBase plus 60.
            if (this.MainForm.Presets.document.Rows.Count > 0)
            {
                documentRule = grammar.Rules.FindRule(5760);
                if (documentRule == null)
                {
                    documentRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓍᓘᓌᒻᓞᓕᓎ"), this.RuleAttributes, ruleIdBase + 60);
                    if (documentRule == null)
                    {
                        errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᒭᓘᓌᓞᓖᓎᓗᓝᒉᓛᓞᓕᓎᒗ");
                        return false;
                    }
                }
                documentRule.Clear();
                object emptyValue = StringDecoder.DecodeText("");
                ISpeechGrammarRuleState initialState = documentRule.InitialState;
                ISpeechGrammarRuleState nameState = documentRule.AddState();
                // Document has four lead-in phrases: the three used by rssfeed and webpage plus
                // one more, added before the last.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒻᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒻᓎᓊᓍᒉᓖᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                // This is the one lead-in phrase that only the document rule adds.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒸᓙᓎᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                for (int i = 0; i < this.MainForm.Presets.document.Rows.Count; i++)
                {
                    try
                    {
                        if (this.MainForm.Presets.document[i].IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")))
                        {
                            this.MainForm.Presets.document[i].Delete();
                        }
                        else
                        {
                            nameState.AddWordTransition(null, this.MainForm.NormalizeText(this.MainForm.Presets.document[i].name), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                        }
                    }
                    catch (Exception exception6)
                    {
                        Logger.Log(StringDecoder.DecodeText("ᒭᓘᓌᓞᓖᓎᓗᓝᒰᓛᓊᓖᓖᓊᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception6.ToString());
                    }
                }
                grammar.Rules.Commit();
            }
            // The traffic block differs from the others in two ways. Names can be followed by an
            // optional trailing part, and each name can add up to three transitions.
            if (this.MainForm.Presets.traffic.Rows.Count > 0)
            {
                trafficRule = grammar.Rules.FindRule(5770);
                if (trafficRule == null)
                {
                    // A new traffic rule gets the id ruleIdBase plus 70, while the lookup above
                    // uses the fixed id 5770.
                    trafficRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓝᓛᓊᓏᓏᓒᓌᒻᓞᓕᓎ"), this.RuleAttributes, ruleIdBase + 70);
                    if (trafficRule == null)
                    {
                        errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᒽᓛᓊᓏᓏᓒᓌᒉᓛᓞᓕᓎᒗ");
                        return false;
                    }
                }
                trafficRule.Clear();
                object emptyValue = StringDecoder.DecodeText("");
                ISpeechGrammarRuleState initialState = trafficRule.InitialState;
                ISpeechGrammarRuleState nameState = trafficRule.AddState();
                // suffixState sits between the name and the end of the rule, so whatever follows a
                // traffic name is matched there.
                ISpeechGrammarRuleState suffixState = trafficRule.AddState();
                // Traffic has eight lead-in phrases, all leading to nameState.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓝᓛᓊᓏᓏᓒᓌᒉᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓝᓛᓊᓏᓏᓒᓌᒉᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒱᓘᓠᒐᓜᒉᓝᓑᓎᒉᓝᓛᓊᓏᓏᓒᓌᒉᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒱᓘᓠᒉᓒᓜᒉᓝᓑᓎᒉᓝᓛᓊᓏᓏᓒᓌᒉᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓝᓛᓊᓏᓏᓒᓌᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓝᓛᓊᓏᓏᓒᓌᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒱᓘᓠᒐᓜᒉᓝᓑᓎᒉᓝᓛᓊᓏᓏᓒᓌᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒱᓘᓠᒉᓒᓜᒉᓝᓑᓎᒉᓝᓛᓊᓏᓏᓒᓌᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                // For each row, the loop below adds the cleaned name, its spoken form if
                // different, and an alternate form if any of the replacement patterns changes it.
                for (int i = 0; i < this.MainForm.Presets.traffic.Rows.Count; i++)
                {
                    try
                    {
                        if (this.MainForm.Presets.traffic[i].IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")))
                        {
                            this.MainForm.Presets.traffic[i].Delete();
                        }
                        else
                        {
                            // The traffic name goes through a case-insensitive Regex.Replace
                            // instead of MainForm.NormalizeText, which every other category uses.
                            // The result is the base form that the steps below work from.
                            string trafficName = Regex.Replace(this.MainForm.Presets.traffic[i].name, StringDecoder.DecodeText("ᒉᒨᓋᓘᓞᓗᓍᓅᓋ"), StringDecoder.DecodeText(""), RegexOptions.IgnoreCase);
                            // Unlike the other categories, this transition leads to suffixState
                            // instead of ending the rule, and its separator argument is
                            // DecodeText("") rather than the text the other blocks pass.
                            nameState.AddWordTransition(suffixState, trafficName, StringDecoder.DecodeText(""), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                            // SpokenName gives a second, spoken form of the name. It is added only when
                            // it differs, so the same phrase is never added twice to this state.
                            string spokenName = this.MainForm.ArticleSummarizerInstance.SpokenName(trafficName);
                            if (spokenName != trafficName)
                            {
                                nameState.AddWordTransition(suffixState, spokenName, StringDecoder.DecodeText(""), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                            }
                            // This starts a chain of up to four replacements on the spoken name.
                            // Each later pattern is tried only while the result is still equal to
                            // spokenName, so at most one rewrite takes effect.
                            string alternateName = Regex.Replace(spokenName, StringDecoder.DecodeText("ᓅᓋᒑᒲᒉᒨᒖᒨᒉᒨᒒᒑᓅᓍᒒ"), StringDecoder.DecodeText("ᒲᓗᓝᓎᓛᓜᓝᓊᓝᓎᒉᒍᒛ"), RegexOptions.IgnoreCase);
                            if (alternateName == spokenName)
                            {
                                // The second pattern runs only when the first left the text
                                // unchanged.
                                alternateName = Regex.Replace(spokenName, StringDecoder.DecodeText("ᓅᓋᒑᒲᓗᓝᓎᓛᓜᓝᓊᓝᓎᒉᒨᒒᒑᓅᓍᒒ"), StringDecoder.DecodeText("ᒲᒖᒍᒛ"), RegexOptions.IgnoreCase);
                            }
                            // The third pattern also needs the spoken name not to start with the
                            // prefix checked here. The `&` joins two bool values, so both sides
                            // are always evaluated.
                            if ((alternateName == spokenName) & !spokenName.StartsWith(StringDecoder.DecodeText("ᒽᓑᓎᒉ")))
                            {
                                alternateName = Regex.Replace(spokenName, StringDecoder.DecodeText("ᒑᒗᒓᓄᓇᓅᓍᓆᓄᓇᓅᓍᓆᒒᒉᒑᒷᓘᓛᓝᓑᓥᒼᓘᓞᓝᓑᓥᒮᓊᓜᓝᓥᓀᓎᓜᓝᓥᒸᓞᓝᓥᒲᓗᓥᒺᓞᓎᓎᓗᓜᓥᒫᓛᓘᓗᓡᒒᓅᓣ"), StringDecoder.DecodeText("ᒽᓑᓎᒉᒍᒚᒉᒍᒛ"), RegexOptions.IgnoreCase);
                            }
                            // This check does not depend on the prefix test above. If spokenName
                            // starts with that prefix and the first two patterns did not match,
                            // the fourth pattern is the next one tried.
                            if (alternateName == spokenName)
                            {
                                alternateName = Regex.Replace(spokenName, StringDecoder.DecodeText("ᒽᓑᓎᒉᒉᒨᒑᒗᒓᓄᓇᓅᓍᓆᓄᓇᓅᓍᓆᒒᒉᒑᒷᓘᓛᓝᓑᓥᒼᓘᓞᓝᓑᓥᒮᓊᓜᓝᓥᓀᓎᓜᓝᓥᒸᓞᓝᓥᒲᓗᓥᒺᓞᓎᓎᓗᓜᓥᒫᓛᓘᓗᓡᒒᓅᓣ"), StringDecoder.DecodeText("ᒍᒚᒉᒍᒛ"), RegexOptions.IgnoreCase);
                            }
                            // Only a rewrite that actually changed the text is added, so the
                            // grammar never gets a second copy of spokenName from this step.
                            if (alternateName != spokenName)
                            {
                                // The alternate form goes straight to the end of the rule (null
                                // destination), not through suffixState. A trailing part is
                                // matched only after the base or spoken form.
                                nameState.AddWordTransition(null, alternateName, StringDecoder.DecodeText(""), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                            }
                        }
                    }
                    catch (Exception exception7)
                    {
                        // As in the other categories, a failing row is logged and the loop
                        // continues.
                        Logger.Log(StringDecoder.DecodeText("ᒽᓛᓊᓏᓏᓒᓌᒰᓛᓊᓖᓖᓊᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception7.ToString());
                    }
                }
                // These two transitions are added once, after all names, and are the only ways
                // from suffixState to the end of the rule. Every traffic name that leads to
                // suffixState must finish through one of them.
                suffixState.AddWordTransition(null, StringDecoder.DecodeText("ᓋᓘᓞᓗᓍ"), StringDecoder.DecodeText(""), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                // This second way out of suffixState passes DecodeText("") as its words, so what
                // it matches depends on that call's result.
                suffixState.AddWordTransition(null, StringDecoder.DecodeText(""), StringDecoder.DecodeText(""), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                // The commit covers all traffic states, including the suffix transitions added
                // after the loop.
                grammar.Rules.Commit();
            }
            // The weather block has the same shape as the first six categories, with id 5780 and
            // ruleIdBase plus 80.
            if (this.MainForm.Presets.weather.Rows.Count > 0)
            {
                weatherRule = grammar.Rules.FindRule(5780);
                if (weatherRule == null)
                {
                    weatherRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓠᓎᓊᓝᓑᓎᓛᒻᓞᓕᓎ"), this.RuleAttributes, ruleIdBase + 80);
                    if (weatherRule == null)
                    {
                        errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᓀᓎᓊᓝᓑᓎᓛᒉᓛᓞᓕᓎᒗ");
                        return false;
                    }
                }
                weatherRule.Clear();
                object emptyValue = StringDecoder.DecodeText("");
                ISpeechGrammarRuleState initialState = weatherRule.InitialState;
                ISpeechGrammarRuleState nameState = weatherRule.AddState();
                // Weather has ten lead-in phrases, each leading to nameState. Its names end the
                // rule directly, with no suffix state.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓒᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓒᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒱᓘᓠᒐᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓒᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᒱᓘᓠᒉᓒᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓒᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓏᓘᓛᓎᓌᓊᓜᓝᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓏᓘᓛᓎᓌᓊᓜᓝᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓏᓘᓛᓎᓌᓊᓜᓝᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓏᓘᓛᓎᓌᓊᓜᓝᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                for (int i = 0; i < this.MainForm.Presets.weather.Rows.Count; i++)
                {
                    try
                    {
                        if (this.MainForm.Presets.weather[i].IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")))
                        {
                            this.MainForm.Presets.weather[i].Delete();
                        }
                        else
                        {
                            // Weather names go through NormalizeText and end the rule, as in the
                            // podcast block.
                            nameState.AddWordTransition(null, this.MainForm.NormalizeText(this.MainForm.Presets.weather[i].name), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                        }
                    }
                    catch (Exception exception8)
                    {
                        Logger.Log(StringDecoder.DecodeText("ᓀᓎᓊᓝᓑᓎᓛᒰᓛᓊᓖᓖᓊᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception8.ToString());
                    }
                }
                grammar.Rules.Commit();
            }
            // The stocks block uses id 5790 and ruleIdBase plus 90, and like traffic routes names
            // through a suffix state.
            if (this.MainForm.Presets.stocks.Rows.Count > 0)
            {
                stocksRule = grammar.Rules.FindRule(5790);
                if (stocksRule == null)
                {
                    stocksRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓜᓝᓘᓌᓔᒻᓞᓕᓎ"), this.RuleAttributes, ruleIdBase + 90);
                    if (stocksRule == null)
                    {
                        errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᒼᓝᓘᓌᓔᓜᒉᓛᓞᓕᓎᒗ");
                        return false;
                    }
                }
                stocksRule.Clear();
                object emptyValue = StringDecoder.DecodeText("");
                ISpeechGrammarRuleState initialState = stocksRule.InitialState;
                ISpeechGrammarRuleState nameState = stocksRule.AddState();
                // suffixState holds the single trailing phrase that every stocks utterance must
                // end with.
                ISpeechGrammarRuleState suffixState = stocksRule.AddState();
                // Stocks has only two lead-in phrases.
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                initialState.AddWordTransition(nameState, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                for (int i = 0; i < this.MainForm.Presets.stocks.Rows.Count; i++)
                {
                    try
                    {
                        if (this.MainForm.Presets.stocks[i].IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")))
                        {
                            this.MainForm.Presets.stocks[i].Delete();
                        }
                        else
                        {
                            // Each normalised stock name leads to suffixState, not to the end of
                            // the rule. A stock name on its own therefore does not complete a
                            // match.
                            nameState.AddWordTransition(suffixState, this.MainForm.NormalizeText(this.MainForm.Presets.stocks[i].name), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                        }
                    }
                    catch (Exception exception9)
                    {
                        Logger.Log(StringDecoder.DecodeText("ᒼᓝᓘᓌᓔᒰᓛᓊᓖᓖᓊᓛᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception9.ToString());
                    }
                }
                // This is the only transition out of suffixState. It is added once after all
                // names, so the trailing phrase is required after every stock name.
                suffixState.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓛᓊᓍᓒᓗᓐᒉᓊᓝᒨ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref emptyValue, 1f);
                // The commit covers the names and the one trailing transition together.
                grammar.Rules.Commit();
            }
            try
            {
                // The Presets tables stand in the order of the rule ids, 10 apart from 5710.
                for (int i = 0; i < this.MainForm.Presets.Tables.Count; i++)
                {
                    // Table index i is mapped to rule id 5710 plus 10 times i. For example, i = 0
                    // gives 5710 and i = 8 gives 5790, the ids looked up in the blocks above.
                    ISpeechGrammarRule oldRule = grammar.Rules.FindRule(5710 + (10 * i));
                    // Only a table with no rows whose rule already exists is cleared. Non-empty
                    // tables were rebuilt above, and missing rules need nothing.
                    if ((this.MainForm.Presets.Tables[i].Rows.Count == 0) && (oldRule != null))
                    {
                        // Clearing keeps the rule in the grammar but removes all its transitions,
                        // so it can no longer match anything.
                        oldRule.Clear();
                    }
                }
                // This commit applies the clears above. Without it, the cleared rules would keep
                // their earlier content.
                grammar.Rules.Commit();
                if (grammar != null)
                {
                    // The rule state is set to active for the rule name DecodeText returns, and
                    // the grammar is enabled after that. This undoes the disable done at the
                    // start.
                    grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
                    grammar.State = SpeechGrammarState.SGSEnabled;
                }
            }
            catch (Exception exception10)
            {
                // An exception thrown while clearing, committing or activating is logged with its
                // text. The method then returns false, and the grammar may remain disabled.
                Logger.Log(StringDecoder.DecodeText("ᒶᓊᓔᓎᒹᓊᓕᓀᓎᓋᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception10.ToString());
                return false;
            }
            // True is reached only after every non-empty category was rebuilt and committed and
            // the final activation completed without an exception.
            return true;
        }

    }
