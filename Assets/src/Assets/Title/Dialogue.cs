/*
 * Parses a dialogue script from JSON or tab-separated text and plays its lines over time in a set
 * of dialog boxes. StartDialogue picks the parser by a leading brace and starts a coroutine.
 * PlayDialogue sets Talking while it runs, raises Command for command lines, hides boxes, shows
 * text and waits each line's time, then hides every box. Parse errors are logged and nothing
 * plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Assets.Credits;
using CaldeLia.Core.Logs;
using CaldeLia.Japi.Json;
using UnityEngine;

namespace Assets.Title
{
    public class Dialogue : MonoBehaviour {
        public DialogBox[] Boxes;

        public event Action<string> Command;

        public bool Talking { get; set; }

        public void StartDialogue(TextAsset script) {
            try {
                DialogScript dialogscript = script.text.StartsWith("{") ? JSON.Read<DialogScript>(script.text) : LoadText(script.text);
                StartCoroutine(PlayDialogue(dialogscript));
            }
            catch(Exception e) {
                CaldeLia.Core.Logs.Logger.Error(this, "Error parsing script", e);
            }
        }

        DialogScript LoadText(string text) {
            List<DialogLine> lines = new List<DialogLine>();
            string[] textlines = text.Split('\n');
            foreach(string line in textlines) {
                // A blank line, such as the one after a closing newline, holds nothing.
                if(string.IsNullOrWhiteSpace(line))
                    continue;
                // A line with one field is a pause in seconds. Otherwise the fields are box, time
                // and text, e.g. "1<tab>2.5<tab>Hello" shows Hello in box 1 for 2.5 seconds.
                string[] parts = line.Split('\t');
                if(parts.Length == 1)
                    lines.Add(new DialogLine() { Box = -1, Text = null, Time = float.Parse(parts[0], CultureInfo.InvariantCulture) });
                else {
                    DialogLine l = new DialogLine() {
                        Box = int.Parse(parts[0], CultureInfo.InvariantCulture),
                        Text = parts[2],
                        Time = float.Parse(parts[1], CultureInfo.InvariantCulture)
                    };
                    // A leading minus marks a line that doesn't wait: "-2" parses to -2 and is
                    // flipped to box 2 with DontWait set. The sign is tested on the text, so "-0"
                    // still marks box 0.
                    if(parts[0].StartsWith("-")) {
                        l.Box = -l.Box;
                        l.DontWait = true;
                    }
                    lines.Add(l);
                }
                // The line after one that doesn't wait clears no box, so both show together.
                if(lines.Count > 1 && lines[lines.Count - 2].DontWait)
                    lines[lines.Count - 1].ClearBoxes = new int[0];
            }
            return new DialogScript() { Lines = lines.ToArray() };
        }

        IEnumerator PlayDialogue(DialogScript script) {
            Talking = true;
            foreach(DialogLine line in script.Lines) {
                if(!string.IsNullOrEmpty(line.Command)) {
                    if(Command!=null)
                        Command(line.Command);
                }
                else {
                    // A null ClearBoxes hides every box before the line; a list hides only those
                    // indices.
                    if(line.ClearBoxes==null) {
                        foreach(DialogBox box in Boxes)
                            box.Hide();
                    }
                    else {
                        foreach(int box in line.ClearBoxes)
                            Boxes[box].Hide();
                    }

                    // A line without text is only a pause.
                    if(line.Text == null)
                        yield return new WaitForSeconds(line.Time);
                    else {
                        Boxes[line.Box].Show(line.Text);
                        // DontWait lines show their text and move on at once, so the next line
                        // appears alongside.
                        if(!line.DontWait)
                            yield return new WaitForSeconds(line.Time);
                    }
                }
            }

            // Final cleanup so no box stays visible after the script ends.
            foreach(DialogBox box in Boxes)
                box.Hide();
            Talking = false;
        }
    }
}
