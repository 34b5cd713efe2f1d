/*
 * A modal dialog that turns two rule bytes into two rows of check boxes and back. The constructor
 * unpacks each bit of the config's bytes into a box. The OK button's click packs the boxes into
 * RetSurvivalRuleB and RetBornRuleB through Rule. Both properties start as the config's bytes, so
 * a caller that reads them after Cancel gets the unchanged rules.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameOfLife
{
    /// <summary>
    /// Edits both rules at once: eight Survival and eight Born boxes for 1..8 neighbours, set from the
    /// config's rule bytes; OK hands the new bytes back in RetSurvivalRuleB and RetBornRuleB.
    /// </summary>
    public class RulesForm : Form
    {
        private readonly CheckBox[] survival = new CheckBox[8];
        private readonly CheckBox[] born = new CheckBox[8];

        public byte RetSurvivalRuleB { get; private set; }
        public byte RetBornRuleB { get; private set; }

        public RulesForm(GameForm.Config conf)
        {
            Text = "Survival & Born rules";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(420, 120);
            RetSurvivalRuleB = conf.SurvivalRuleB;
            RetBornRuleB = conf.BornRuleB;

            Controls.Add(new Label { Text = "Survival", Location = new Point(10, 14), AutoSize = true });
            Controls.Add(new Label { Text = "Born", Location = new Point(10, 44), AutoSize = true });
            for (int i = 0; i < 8; i++)
            {
                // Box i stands for bit i, which means i + 1 neighbours: a SurvivalRuleB of 6 (bits
                // 1 and 2) checks the boxes labelled 2 and 3.
                survival[i] = new CheckBox { Text = (i + 1).ToString(), Location = new Point(80 + i * 40, 10), Width = 38, Checked = (conf.SurvivalRuleB & (1 << i)) != 0 };
                born[i] = new CheckBox { Text = (i + 1).ToString(), Location = new Point(80 + i * 40, 40), Width = 38, Checked = (conf.BornRuleB & (1 << i)) != 0 };
                Controls.Add(survival[i]);
                Controls.Add(born[i]);
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(250, 80) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 80) };
            ok.Click += (s, e) => { RetSurvivalRuleB = Rule(survival); RetBornRuleB = Rule(born); };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private static byte Rule(CheckBox[] boxes)
        {
            byte rule = 0;
            // Each checked box i sets bit i, so boxes 2 and 3 checked give 2 | 4 = 6, and no box
            // checked gives 0.
            for (int i = 0; i < 8; i++) if (boxes[i].Checked) rule |= (byte)(1 << i);
            return rule;
        }
    }
}
