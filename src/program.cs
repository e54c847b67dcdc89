/*
 * Turns button and field choices into argument arrays for the Bot_Asistant parser and prints its
 * replies into the list box through WindowsInterface. An operation button (Add, Change, Delete,
 * Search, Show, Setting, Save) sets Command, opens the input panel and fills cbKey. Picking a key
 * then reshapes which fields are shown and enabled, and Submit builds and runs the arguments for
 * that Command. ControlStore snapshots control states once a button has set its layout, and
 * ControlReStore returns to that snapshot on each key change and at the end. rec holds the contact
 * loaded by cbName_TextChanged, and Action_Prepare reads old values from it; Set_Default clears
 * rec, Command and the snapshots and re-enables the buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WinBot {
    public class Form1 : Form {
        private WindowsInterface _Interface;
        private Bot_Asistant ba;
        private BotSetting _botsetting;
        /// <summary>
        /// Names the open operation, or is empty when none is open. btnSubmit_Click dispatches on
        /// it, and cbKey_SelectedIndexChanged and cbName_TextChanged branch on it.
        /// </summary>
        private string Command = "";
        /// <summary>
        /// The three dictionaries hold the Visible, Enabled and Checked values that ControlStore
        /// captured. ControlReStore writes them back to the controls.
        /// </summary>
        private Dictionary<Control, bool> ControlVisible = [];
        private Dictionary<Control, bool> ControlEnable = [];
        private Dictionary<CheckBox, bool> ControlCheck = [];
        /// <summary>
        /// Fields of the contact last returned by ba.GetContact, under keys such as "name",
        /// "birthday", "phones" and "emails". It is null until the first load, and Set_Default
        /// empties it without setting it back to null.
        /// </summary>
        private Dictionary<string, string> rec = null;

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its controls and dialogs;
        /// Application.Run blocks until the form closes.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.Run(new Form1());
        }

        public Form1() {
            InitializeComponent();

            // Submit and Cancel stay disabled until an operation button opens the input panel.
            this.btnSubmit.Enabled = false;
            this.btnCancel.Enabled = false;

            // paDays and paOnOff are moved onto paName's slot, so the name box, the day counter
            // and the on/off box share one place and only one of them is shown at a time.
            this.paDays.Location = paName.Location;
            this.paDays.Visible = false;

            // cbName covers tbName. Add without a key types a new name, and the other paths pick
            // an existing one.
            this.cbName.Location = tbName.Location;
            this.cbName.Visible = false;

            this.paOnOff.Location = paName.Location;
            this.paOnOff.Visible = false;

            // Each detail field starts disabled. Ticking its checkbox or SetControls enables it.
            dtBirthdate.Enabled = false;
            tbPhones.Enabled = false;
            tbEmails.Enabled = false;
            tbFullname.Enabled = false;
            tbAddress.Enabled = false;
            tbNotes.Enabled = false;

            paTop.Visible = true;
            paSearch.Visible = false;
            paACD.Visible = true;
            paInput.Visible = false;

            paACD.Dock = DockStyle.Fill;
            listView.Dock = DockStyle.Fill;

            listView.HorizontalScrollbar = true;

            // The interface gets the list box for output, plus GetLocation and Set_InVisible as
            // delegates it can call back into the form.
            _Interface = new WindowsInterface(listView, GetLocation, Set_InVisible);
            ba = new Bot_Asistant(_Interface);
            _botsetting = BotSetting.Instance;

            // The shared settings instance gets the same interface, so its output lands in the
            // same list.
            _botsetting._Interface = _Interface;
            // The reply to "hello" goes through Print, which drops "" and "Ok".
            Print(ba.Parcer("hello"));
            // NumericUpDown throws ArgumentOutOfRangeException on a value outside its Minimum and
            // Maximum. Here those are the designer's 0 and 365.
            nudDays.Value = _botsetting.Number_of_days;
        }

        /// <summary>
        /// Builds a screen point from the form's Location plus panel1's offsets. Example with the
        /// form at (100, 50) and panel1 as laid out at (0, 624), margin 4 and no padding: Y = 50 +
        /// 624 - 4 - 1 = 669, and X = 100 + 0 + 4 + 0 plus the form's DefaultMargin.Left.
        /// </summary>
        private Point GetLocation() {
            var loc = this.Location;
            loc.X += panel1.Location.X + panel1.Margin.Left+panel1.Padding.Left + DefaultMargin.Left;
            loc.Y += panel1.Location.Y - panel1.Margin.Top - 1;

            return loc;
        }

        /// <summary>
        /// Each dictionary is cleared before it is filled, because Dictionary.Add throws on a key
        /// that is already present. Callers run this after they have set the operation's base
        /// layout, and the button handlers run it before selecting a cbKey entry.
        /// </summary>
        private void ControlStore() {
            ControlVisible.Clear();
            ControlVisible.Add(paSearch, paSearch.Visible);
            ControlVisible.Add(paBirthDate, paBirthDate.Visible);
            ControlVisible.Add(paDays, paDays.Visible);
            ControlVisible.Add(paName, paName.Visible);
            ControlVisible.Add(paOnOff, paOnOff.Visible);
            ControlVisible.Add(paFull, paFull.Visible);
            ControlVisible.Add(paInput, paInput.Visible);
            ControlVisible.Add(paPhones, paPhones.Visible);
            ControlVisible.Add(tbName, tbName.Visible);
            ControlVisible.Add(cbName, cbName.Visible);

            ControlEnable.Clear();
            ControlEnable.Add(paBirthDate, paBirthDate.Enabled);
            ControlEnable.Add(dtBirthdate, dtBirthdate.Enabled);
            ControlEnable.Add(paPhones, paPhones.Enabled);
            ControlEnable.Add(chPhones, chPhones.Enabled);
            ControlEnable.Add(tbPhones, tbPhones.Enabled);
            ControlEnable.Add(chEmails, chEmails.Enabled);
            ControlEnable.Add(tbEmails, tbEmails.Enabled);

            ControlEnable.Add(paFull, paFull.Enabled);
            ControlEnable.Add(chFullname, chFullname.Enabled);
            ControlEnable.Add(tbFullname, tbFullname.Enabled);
            ControlEnable.Add(chAddress, chAddress.Enabled);
            ControlEnable.Add(tbAddress, tbAddress.Enabled);
            ControlEnable.Add(chNotes, chNotes.Enabled);
            ControlEnable.Add(tbNotes, tbNotes.Enabled);

            ControlCheck.Clear();
            ControlCheck.Add(chBirthdate, chBirthdate.Checked);
            ControlCheck.Add(chPhones, chPhones.Checked);
            ControlCheck.Add(chEmails, chEmails.Checked);
            ControlCheck.Add(chFullname, chFullname.Checked);
            ControlCheck.Add(chAddress, chAddress.Checked);
            ControlCheck.Add(chNotes, chNotes.Checked);
        }

        /// <summary>
        /// After Set_Default the dictionaries are empty, so this call changes nothing until the
        /// next ControlStore.
        /// </summary>
        private void ControlReStore() {
            foreach (var obj in ControlVisible) {
                obj.Key.Visible = obj.Value;
            }

            foreach (var obj in ControlEnable) {
                obj.Key.Enabled = obj.Value;
            }

            foreach (var obj in ControlCheck) {
                obj.Key.Checked = obj.Value;
            }

        }

        

        /// <summary>
        /// Appends the arguments after the command word. With a key it appends "--key", the name,
        /// then for change with phone or email the stored old value, then the field's new text.
        /// Example: change, key phone, name Ann, rec phones "111", tbPhones "222" gives change
        /// --phone Ann 111 222. A key outside the listed ones adds only "--key" and the name.
        /// </summary>
        private void Action_Prepare(List<string> list_param, string key, string name, bool is_change =false) {
            string Get_RecValue(string n) {
                // A field missing from rec, or no contact loaded, becomes an empty string, so the
                // argument count stays fixed.
                if (rec == null || !rec.TryGetValue(n, out string v)) v = "";
                return v;
            }

            // Without a key, seven positional values follow: name, phones, birthday, emails,
            // fullname, address, note. All of them are sent whatever the checkboxes show.
            if (key != "") {
                list_param.Add("--" + key);
                list_param.Add(name);
                // The key is tested as a substring of "phone email", which matches both the phone
                // and the email key.
                if (is_change && "phone email".Contains(key)) list_param.Add(Get_RecValue(key + "s"));
                // The date is written in invariant yyyy-MM-dd form, so the text does not depend on
                // the current culture. It is the same form that SetField parses back.
                if (key == "phone") list_param.Add(tbPhones.Text);
                else if (key == "birthday") list_param.Add(dtBirthdate.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
                else if (key == "email") list_param.Add(tbEmails.Text);
                else if (key == "fullname") list_param.Add(tbFullname.Text);
                else if (key == "address") list_param.Add(tbAddress.Text);
                else if (key == "note") list_param.Add(tbNotes.Text);
            }
            else {
                list_param.Add(name);
                list_param.Add(tbPhones.Text);
                // An unticked BirthDate sends no date in add and the stored birthday in change.
                list_param.Add(chBirthdate.Checked ? dtBirthdate.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) : is_change ? Get_RecValue("birthday") : "");
                list_param.Add(tbEmails.Text);
                list_param.Add(tbFullname.Text);
                list_param.Add(tbAddress.Text);
                list_param.Add(tbNotes.Text);
            }
        }

        /// <summary>
        /// A plain "Ok" or empty reply adds no line to the list.
        /// </summary>
        public void Print(string message) {
            if (message != "" && message != "Ok") _Interface.Print(message);
        }

        /// <summary>
        /// An exception from the parser is shown in a Retry/Cancel box and that choice is returned.
        /// btnSubmit_Click resets only on OK, so Retry and Cancel both keep the panel open with the
        /// entered values. Retry also moves focus to tbName.
        /// </summary>
        private DialogResult Action_Execute(string[] list_param) {
            try {
                string res = ba.Parcer(list_param);
                Print(res);
            }
            catch (Exception err) {
                DialogResult dlg = MessageBox.Show(err.Message, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand);
                if (dlg == DialogResult.Retry) tbName.Focus();
                return dlg;
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Puts the first item first and each later item after a space in double quotes. Example:
        /// ["add", "Ann", "111"] gives add "Ann" "111".
        /// </summary>
        private string CommandToString(string[] _params) {
            string res = _params[0];
            for (int i = 1; i < _params.Length; i++) {
                res += " \"" + _params[i] + "\"";
            }
            return res;
        }


        /// <summary>
        /// An empty name stops here, before the parser is called. Returning Retry keeps the panel
        /// open.
        /// </summary>
        private DialogResult Action_Add() {
            List<string> list_param = ["add"];
            // With a key the name is picked in cbName, else typed in tbName.
            string name = cbKey.Text != "" ? cbName.Text : tbName.Text;
            if (name == "") {
                MessageBox.Show("Name is required!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                tbName.Focus();
                return DialogResult.Retry;
            }
            Action_Prepare(list_param, cbKey.Text, name);

            return Action_Execute(list_param.ToArray());
        }

        /// <summary>
        /// The name always comes from cbName, and no empty-name check is made before the parser
        /// runs.
        /// </summary>
        private DialogResult Action_Change() {
            List<string> list_param = ["change"];
            Action_Prepare(list_param, cbKey.Text, cbName.Text, true);
            return Action_Execute(list_param.ToArray());
        }

        /// <summary>
        /// With a key, phone and email values are appended only when their box is ticked.
        /// SetControls ticks the box for the chosen key, so delete --phone Ann 111 is a typical
        /// result. Without a key only the name is sent.
        /// </summary>
        private DialogResult Action_Delete() {
            List<string> list_param = ["delete"];
            if (cbKey.Text != "") {
                list_param.Add("--" + cbKey.Text);
                list_param.Add(cbName.Text);
                if (chPhones.Checked) list_param.Add(tbPhones.Text);
                if (chEmails.Checked) list_param.Add(tbEmails.Text);
            }
            else {
                list_param.Add(cbName.Text);
            }

            return Action_Execute(list_param.ToArray());
        }

        /// <summary>
        /// The mask is sent exactly as typed, even when it is empty.
        /// </summary>
        private DialogResult Action_Search() {
            List<string> list_param = ["search", tbSearchMask.Text];

            return Action_Execute(list_param.ToArray());
        }

        /// <summary>
        /// With no key and no name, only "show" is sent. The birthdays key adds the day count, the
        /// setting key adds the chosen setting name, and any other key sends the flag alone.
        /// </summary>
        private DialogResult Action_Show() {
            List<string> list_param = ["show"];
            if (cbKey.Text == "") {
                if (cbName.Text != "") list_param.Add(cbName.Text);
            }
            else {
                list_param.Add("--" + cbKey.Text);
                if (cbKey.Text == "birthdays") list_param.Add(nudDays.Value.ToString());
                else if (cbKey.Text == "setting") list_param.Add(cbName.Text);
            }

            return Action_Execute(list_param.ToArray());
        }

        /// <summary>
        /// The value comes from whichever editor cbKey_SelectedIndexChanged made visible. A bool
        /// setting sends "1" or "0", an int setting sends the counter's number, and any other
        /// setting sends cbName's text. Example: a ticked bool setting gives setting --key 1.
        /// </summary>
        private DialogResult Action_Setting() {
            List<string> list_param = ["setting"];
            list_param.Add("--" + cbKey.Text);
            if (paOnOff.Visible) {
                list_param.Add(chOnOff.Checked ? "1" : "0");
            }
            else if (paDays.Visible) {
                list_param.Add(nudDays.Value.ToString());
            }else {
                list_param.Add(cbName.Text);
            }

            return Action_Execute(list_param.ToArray());
        }

        /// <summary>
        /// An empty key sends "save" with no flag.
        /// </summary>
        private DialogResult Action_Save() {
            List<string> list_param = ["save"];
            if (cbKey.Text != "") list_param.Add("--" + cbKey.Text);

            return Action_Execute(list_param.ToArray());
        }

        /// <summary>
        /// These run on Click, which a programmatic change to Checked does not raise.
        /// ControlReStore and SetControls therefore set the fields' Enabled themselves.
        /// </summary>
        private void chBirthdate_Click(object sender, EventArgs e) {
            dtBirthdate.Enabled = chBirthdate.Checked;
        }
        private void chPhones_Click(object sender, EventArgs e) {
            tbPhones.Enabled = chPhones.Checked;
        }
        private void chEmails_Click(object sender, EventArgs e) {
            tbEmails.Enabled = chEmails.Checked;
        }
        private void chFullname_Click(object sender, EventArgs e) {
            tbFullname.Enabled = chFullname.Checked;
        }
        private void chAddress_Click(object sender, EventArgs e) {
            tbAddress.Enabled = chAddress.Checked;
        }
        private void chNotes_Click(object sender, EventArgs e) {
            tbNotes.Enabled = chNotes.Checked;
        }

        /// <summary>
        /// The bot gets "exit" and its reply is discarded before the application quits; answering
        /// No keeps everything as it was.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Shut down the application?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                _ = ba.Parcer("exit");
                Application.Exit();
            }
        }

        /// <summary>
        /// Opens the input area and disables every operation button, so only one operation is open
        /// at a time. Help and Exit stay usable.
        /// </summary>
        private void Set_Visible() {
            paPhones.Enabled = true;
            paACD.Visible = true;
            paInput.Visible = true;
            btnSubmit.Enabled = true;
            btnCancel.Enabled = true;

            btnAdd.Enabled = false;
            btnChange.Enabled = false;
            btnDelete.Enabled = false;
            btnSearch.Enabled = false;
            btnShow.Enabled = false;
            btnSetting.Enabled = false;
            btnSave.Enabled = false;

        }

        /// <summary>
        /// ControlStore must run before SelectedIndex is set, because the index change raises
        /// cbKey_SelectedIndexChanged, which restores the snapshot. Selecting "" before the keys
        /// are appended takes the add branch that clears the fields.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            Command = "add";
            Set_Visible();

            tbName.Visible = true;
            cbName.Visible = false;

            ControlStore();

            cbKey.Items.Clear();
            cbKey.Items.Add("");
            cbKey.SelectedIndex = 0;
            cbKey.Items.AddRange(ba.GetKeys(Command));

        }

        /// <summary>
        /// Change picks an existing name, so cbName replaces tbName.
        /// </summary>
        private void btnChange_Click(object sender, EventArgs e) {
            Command = "change";
            Set_Visible();

            tbName.Visible = false;
            cbName.Visible = true;

            ControlStore();

            cbKey.Items.Clear();
            cbKey.Items.Add("");
            cbKey.Items.AddRange(ba.GetKeys(Command));
            cbKey.SelectedIndex = 0;

        }

        /// <summary>
        /// The birthday and full-detail groups are hidden and the phones group disabled before the
        /// snapshot, so these states hold for every key in delete.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e) {
            Command = "delete";
            Set_Visible();
            tbName.Visible = false;
            cbName.Visible = true;
            paBirthDate.Visible = false;
            paPhones.Enabled = false;
            paFull.Visible = false;

            ControlStore();

            cbKey.Items.Clear();
            cbKey.Items.Add("");
            cbKey.SelectedIndex = 0;
            cbKey.Items.AddRange(ba.GetKeys(Command));

        }

        /// <summary>
        /// Search uses no key combo. paSearch takes paACD's place, and the snapshot stores that
        /// layout.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e) {
            Command = "search";
            Set_Visible();
            ControlStore();

            paACD.Visible = false;
            paSearch.Visible = true;

        }

        /// <summary>
        /// Hides the search and input panels and locks Submit and Cancel. It always returns true.
        /// </summary>
        private bool Set_InVisible() {
            paSearch.Visible = false;
            paInput.Visible = false;
            btnSubmit.Enabled = false;
            btnCancel.Enabled = false;
            return true;
        }
        
        /// <summary>
        /// The snapshot is restored first, then shared panels and boxes are reset explicitly.
        /// Clearing the dictionaries makes a later ControlReStore do nothing before the next
        /// ControlStore, and clearing rec makes the next operation fetch the contact again.
        /// </summary>
        private void Set_Default() {
            ControlReStore();

            this.Command = "";
            if (rec != null) rec.Clear();

            Set_InVisible();

            btnAdd.Enabled = true;
            btnChange.Enabled = true;
            btnDelete.Enabled = true;
            btnSearch.Enabled = true;
            btnShow.Enabled = true;
            btnSetting.Enabled = true;
            btnSave.Enabled = true;

            paName.Visible = true;
            paBirthDate.Visible = true;
            paPhones.Visible = true;

            chPhones.Enabled = true;
            chEmails.Enabled = true;

            paFull.Visible = true;
            ControlVisible.Clear();
            ControlEnable.Clear();
            ControlCheck.Clear();


        }

        /// <summary>
        /// An unknown Command leaves dlg at OK, so the form still resets.
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e) {
            DialogResult dlg = DialogResult.OK;
            if (Command == "add") {
                dlg = Action_Add();
            }
            else if (Command == "change") {
                dlg = Action_Change();
            }
            else if (Command == "delete") {
                dlg = Action_Delete();
            }
            else if (Command == "search") {
                dlg = Action_Search();
            }
            else if (Command == "show") {
                dlg = Action_Show();
            }
            else if (Command == "setting") {
                dlg = Action_Setting();
            }
            else if (Command == "save") {
                dlg = Action_Save();
            }

            if (dlg == DialogResult.OK) {
                this.Set_Default();
            }



        }

        /// <summary>
        /// "Cancel" is not filtered by Print, so it appears in the list.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            Print("Cancel");

            this.Set_Default();
        }

        /// <summary>
        /// Here ControlStore runs after the key is selected and the detail groups are hidden, so
        /// the snapshot holds that layout.
        /// </summary>
        private void btnShow_Click(object sender, EventArgs e) {
            Command = "show";
            Set_Visible();

            cbKey.Items.Clear();
            cbKey.Items.Add("");
            cbKey.Items.AddRange(ba.GetKeys("show"));
            cbKey.SelectedIndex = 0;

            paBirthDate.Visible = false;
            paPhones.Visible = false;
            paFull.Visible = false;

            ControlStore();
        }

        /// <summary>
        /// Fills cbName with the contact names, loads the first one, then enables only the field
        /// group for the key and ticks its box. A key outside the listed ones, including "", keeps
        /// the layout restored by the caller.
        /// </summary>
        private void SetControls(string key) {

            cbName.Items.Clear();
            cbName.Items.AddRange(ba.GetNameContacts());
            // Picking the name that is already the text raises no TextChanged, so the handler is
            // called here too and the shown contact is always loaded; an empty list selects
            // nothing and shows no name.
            cbName.Text = "";
            if (cbName.Items.Count > 0) cbName.SelectedIndex = 0;
            cbName_TextChanged(cbName, EventArgs.Empty);

            tbName.Visible = false;
            cbName.Visible = true;
            cbName.Focus();


            // Only the chosen field is editable, which matches Action_Prepare sending a single new
            // value for a key.
            if (key == "phone") {
                paFull.Enabled = false;
                paBirthDate.Enabled = false;
                paPhones.Enabled = true;

                chPhones.Enabled = true;
                chPhones.Checked = true;
                tbPhones.Enabled = true;

                chEmails.Enabled = false;
                tbEmails.Enabled = false;
            }
            else if (key == "email") {
                paFull.Enabled = false;
                paBirthDate.Enabled = false;
                paPhones.Enabled = true;

                chPhones.Enabled = false;
                tbPhones.Enabled = false;

                chEmails.Enabled = true;
                chEmails.Checked = true;
                tbEmails.Enabled = true;
            }
            else if (key == "birthday") {
                paFull.Enabled = false;
                paBirthDate.Enabled = true;
                chBirthdate.Checked = true;
                dtBirthdate.Enabled = true;

                paPhones.Enabled = false;
            }
            else if (key == "fullname") {
                paFull.Enabled = true;
                paBirthDate.Enabled = false;
                paPhones.Enabled = false;

                chFullname.Checked = true;
                tbFullname.Enabled = true;
                chAddress.Enabled = false;
                chNotes.Enabled = false;
            }
            else if (key == "address") {
                paFull.Enabled = true;
                paBirthDate.Enabled = false;
                paPhones.Enabled = false;

                chFullname.Enabled = false;
                chAddress.Checked = true;
                tbAddress.Enabled = true;
                chNotes.Enabled = false;

            }
            else if (key == "note") {
                paFull.Enabled = true;
                paBirthDate.Enabled = false;
                paPhones.Enabled = false;

                chFullname.Enabled = false;
                chAddress.Enabled = false;
                chNotes.Checked = true;
                tbNotes.Enabled = true;
            }

        }

        /// <summary>
        /// Every key change starts from the operation's base snapshot, so fields enabled for one
        /// key do not carry over to the next.
        /// </summary>
        private void cbKey_SelectedIndexChanged(object sender, EventArgs e) {
            int index = cbKey.SelectedIndex;
            string key = cbKey.Items[index].ToString();

            ControlReStore();

            if (Command == "add") {
    
                if (key == "") {
                    this.dtBirthdate.Text = "";
                    this.tbPhones.Text = "";
                    this.tbEmails.Text = "";
                    this.tbFullname.Text = "";
                    this.tbAddress.Text = "";
                    this.tbNotes.Text = "";
                    this.tbName.Focus();
                }
                else {
                    SetControls(key);

                }
            }
            else if (Command == "change") {
                SetControls(key);
            }
            else if (Command == "delete") {
                // Without a key the whole contact is deleted by name, so every detail group is
                // disabled.
                if (key == "") {
                    paBirthDate.Enabled = false;
                    paPhones.Enabled = false;
                    paFull.Enabled = false;
                }
                SetControls(key);
            }
            else if (Command == "show") {
                // The blank first entry is selected, so Submit without picking a name sends plain
                // "show".
                if (key == "") {
                    tbName.Visible = false;
                    cbName.Items.Clear();
                    cbName.Items.Add("");
                    cbName.SelectedIndex = 0;
                    cbName.Items.AddRange(ba.GetNameContacts());
                    cbName.Visible = true;
                }
                else if (key == "birthdays") {
                    paName.Visible = false;
                    paDays.Visible = true;
                    // A setting's editor may have narrowed the shared box.
                    nudDays.Maximum = 365;
                    nudDays.Value = _botsetting.Number_of_days;
                }
                else if (key == "setting") {


                    paName.Visible = true;
                    tbName.Visible = false;
                    cbName.Items.Clear();
                    cbName.Items.Add("");
                    cbName.SelectedIndex = 0;
                    cbName.Items.AddRange(_botsetting.GetNameSettings());
                    cbName.Visible = true;

                }

            }
            else if (Command == "setting") {


                // res[1] holds the type, res[2] the current value, and res[3] the range or
                // choices.
                var res = _botsetting.GetSettingDesc(key);

                if (res[1] == "bool") {
                    paName.Visible = false;
                    paOnOff.Visible = true;

                    chOnOff.Checked = res[2] == "1";

                }

                else if (res[1] == "int") {
                    paName.Visible = false;
                    paDays.Visible = true;

                    // The range is written as "min>max". For example, "1>30" sets Minimum 1 and
                    // Maximum 30. Value is set after both, so it is checked against the new range.
                    var intv = res[3].Split('>');
                    nudDays.Minimum = Convert.ToDecimal(intv[0]);
                    nudDays.Maximum = Convert.ToDecimal(intv[1]);
                    nudDays.Value = Convert.ToDecimal(res[2]);

                }
                else if (res[1] == "str") {
                    paName.Visible = true;
                    tbName.Visible = false;
                    cbName.Visible = true;

                    cbName.Items.Clear();
                    // Choices arrive comma-separated, so "x,y" fills the list with x and y and the
                    // text shows the current value.
                    cbName.Items.AddRange(res[3].Split(','));
                    cbName.Text = res[2];
                }


            }

        }

        /// <summary>
        /// No blank entry is added, so a setting is always selected and its editor opens at once.
        /// </summary>
        private void btnSetting_Click(object sender, EventArgs e) {
            Command = "setting";
            Set_Visible();

            cbKey.Items.Clear();
            cbKey.Items.AddRange(_botsetting.GetNameSettings());
            cbKey.SelectedIndex = 0;

            paBirthDate.Visible = false;
            paPhones.Visible = false;
            paFull.Visible = false;

            ControlStore();

        }

        /// <summary>
        /// Loads the picked contact into the fields. It acts only for add with a key, or when
        /// Command is a substring of "change delete".
        /// </summary>
        private void cbName_TextChanged(object sender, EventArgs e) {
            void SetField() {
                // rec uses the plural keys "phones" and "emails"; Action_Prepare adds the "s" to
                // the singular key when it reads the old value.
                foreach (var kv in rec) {
                    // The picker takes the stored yyyy-MM-dd as a date; no birthday shows today.
                    if (kv.Key == "birthday") dtBirthdate.Value = kv.Value == "" ? DateTime.Now : DateTime.Parse(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
                    else if (kv.Key == "phones") tbPhones.Text = kv.Value;
                    else if (kv.Key == "emails") tbEmails.Text = kv.Value;
                    else if (kv.Key == "fullname") tbFullname.Text = kv.Value;
                    else if (kv.Key == "address") tbAddress.Text = kv.Value;
                    else if (kv.Key == "note") tbNotes.Text = kv.Value;
                }
            }

            if ((Command == "add" && cbKey.Text != "") || ("change delete".Contains(Command)) ) {
                // If the text is emptied while a contact is loaded, the loaded name is put back.
                // That assignment raises this handler again, but the name matches rec, so no
                // second fetch runs.
                if (cbName.Text == "" && rec != null && rec.Count >0) {
                    _ = rec.TryGetValue("name", out string v);
                    cbName.Text = v;
                    SetField();
                }

                if (cbName.Text != "") {
                    // rec is fetched once per operation, and again when another contact is
                    // picked. Set_Default clears it, and the next operation then reloads it.
                    if (rec == null || rec.Count == 0 || (rec["name"] != cbName.Text && cbName.Items.Contains(cbName.Text))) {
                        rec = ba.GetContact(cbName.Text);
                        SetField();
                    }
                }
            }
        }

        /// <summary>
        /// While an operation is open, help is asked for that Command; otherwise general help is
        /// shown.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e) {
            if (Command != "") {
                string[] _params = ["help", Command];
                _ = Action_Execute(_params);
            }
            else {
                string[] _params = ["help"];
                _ = Action_Execute(_params);
            }
        }

        /// <summary>
        /// Save hides every field group and keeps only the key combo.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e) {
            Command = "save";
            Set_Visible();

            cbKey.Items.Clear();
            cbKey.Items.Add("");
            cbKey.Items.AddRange(ba.GetKeys("save"));
            cbKey.SelectedIndex = 0;

            paName.Visible = false;
            paBirthDate.Visible = false;
            paPhones.Visible = false;
            paFull.Visible = false;

            ControlStore();

        }

        /// <summary>
        /// components is disposed only when disposing is true and it is set, then the base form
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control and wires the event handlers, with layout suspended
        /// until the end. The constructor then moves paDays, paOnOff and cbName away from the
        /// positions set here.
        /// </summary>
        private void InitializeComponent() {
            btnSubmit = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            btnExit = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            panel2 = new System.Windows.Forms.Panel();
            btnHelp = new System.Windows.Forms.Button();
            btnSave = new System.Windows.Forms.Button();
            btnSetting = new System.Windows.Forms.Button();
            btnShow = new System.Windows.Forms.Button();
            btnSearch = new System.Windows.Forms.Button();
            btnDelete = new System.Windows.Forms.Button();
            btnChange = new System.Windows.Forms.Button();
            btnAdd = new System.Windows.Forms.Button();
            paInput = new System.Windows.Forms.Panel();
            paACD = new System.Windows.Forms.Panel();
            paOnOff = new System.Windows.Forms.Panel();
            chOnOff = new System.Windows.Forms.CheckBox();
            paPhones = new System.Windows.Forms.Panel();
            tbPhones = new System.Windows.Forms.TextBox();
            tbEmails = new System.Windows.Forms.TextBox();
            chPhones = new System.Windows.Forms.CheckBox();
            chEmails = new System.Windows.Forms.CheckBox();
            paFull = new System.Windows.Forms.Panel();
            chNotes = new System.Windows.Forms.CheckBox();
            chAddress = new System.Windows.Forms.CheckBox();
            chFullname = new System.Windows.Forms.CheckBox();
            tbNotes = new System.Windows.Forms.TextBox();
            tbAddress = new System.Windows.Forms.TextBox();
            tbFullname = new System.Windows.Forms.TextBox();
            paBirthDate = new System.Windows.Forms.Panel();
            chBirthdate = new System.Windows.Forms.CheckBox();
            dtBirthdate = new System.Windows.Forms.DateTimePicker();
            paDays = new System.Windows.Forms.Panel();
            lbDays = new System.Windows.Forms.Label();
            nudDays = new System.Windows.Forms.NumericUpDown();
            paName = new System.Windows.Forms.Panel();
            tbName = new System.Windows.Forms.TextBox();
            lbName = new System.Windows.Forms.Label();
            cbName = new System.Windows.Forms.ComboBox();
            lbKey = new System.Windows.Forms.Label();
            cbKey = new System.Windows.Forms.ComboBox();
            paTop = new System.Windows.Forms.Panel();
            paSearch = new System.Windows.Forms.Panel();
            lbSearchMask = new System.Windows.Forms.Label();
            tbSearchMask = new System.Windows.Forms.TextBox();
            paBottom = new System.Windows.Forms.Panel();
            listView = new System.Windows.Forms.ListBox();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            paInput.SuspendLayout();
            paACD.SuspendLayout();
            paOnOff.SuspendLayout();
            paPhones.SuspendLayout();
            paFull.SuspendLayout();
            paBirthDate.SuspendLayout();
            paDays.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(nudDays)).BeginInit();
            paName.SuspendLayout();
            paTop.SuspendLayout();
            paSearch.SuspendLayout();
            SuspendLayout();
            // 
            // btnSubmit
            // 
            btnSubmit.Location = new System.Drawing.Point(695, 7);
            btnSubmit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnSubmit.Name = "btnSubmit";
            btnSubmit.Size = new System.Drawing.Size(100, 28);
            btnSubmit.TabIndex = 0;
            btnSubmit.Text = "Submit";
            btnSubmit.UseVisualStyleBackColor = true;
            btnSubmit.Click += btnSubmit_Click;
            // 
            // panel1
            // 
            panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel1.Controls.Add(btnExit);
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(btnSubmit);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 624);
            panel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(1271, 48);
            panel1.TabIndex = 2;
            // 
            // btnExit
            // 
            btnExit.Location = new System.Drawing.Point(1145, 8);
            btnExit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnExit.Name = "btnExit";
            btnExit.Size = new System.Drawing.Size(100, 28);
            btnExit.TabIndex = 0;
            btnExit.Text = "Exit";
            btnExit.UseVisualStyleBackColor = true;
            btnExit.Click += btnExit_Click;
            // 
            // btnCancel
            // 
            btnCancel.Location = new System.Drawing.Point(877, 7);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 28);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // panel2
            // 
            panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel2.Controls.Add(btnHelp);
            panel2.Controls.Add(btnSave);
            panel2.Controls.Add(btnSetting);
            panel2.Controls.Add(btnShow);
            panel2.Controls.Add(btnSearch);
            panel2.Controls.Add(btnDelete);
            panel2.Controls.Add(btnChange);
            panel2.Controls.Add(btnAdd);
            panel2.Dock = System.Windows.Forms.DockStyle.Right;
            panel2.Location = new System.Drawing.Point(1117, 0);
            panel2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(154, 624);
            panel2.TabIndex = 4;
            // 
            // btnHelp
            // 
            btnHelp.Location = new System.Drawing.Point(27, 473);
            btnHelp.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new System.Drawing.Size(100, 28);
            btnHelp.TabIndex = 0;
            btnHelp.Text = "Help";
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += btnHelp_Click;
            // 
            // btnSave
            // 
            btnSave.Location = new System.Drawing.Point(27, 409);
            btnSave.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(100, 28);
            btnSave.TabIndex = 0;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // btnSetting
            // 
            btnSetting.Location = new System.Drawing.Point(27, 342);
            btnSetting.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnSetting.Name = "btnSetting";
            btnSetting.Size = new System.Drawing.Size(100, 28);
            btnSetting.TabIndex = 0;
            btnSetting.Text = "Setting";
            btnSetting.UseVisualStyleBackColor = true;
            btnSetting.Click += btnSetting_Click;
            // 
            // btnShow
            // 
            btnShow.Location = new System.Drawing.Point(27, 276);
            btnShow.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnShow.Name = "btnShow";
            btnShow.Size = new System.Drawing.Size(100, 28);
            btnShow.TabIndex = 0;
            btnShow.Text = "Show";
            btnShow.UseVisualStyleBackColor = true;
            btnShow.Click += btnShow_Click;
            // 
            // btnSearch
            // 
            btnSearch.Location = new System.Drawing.Point(27, 208);
            btnSearch.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new System.Drawing.Size(100, 28);
            btnSearch.TabIndex = 0;
            btnSearch.Text = "Search";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += btnSearch_Click;
            // 
            // btnDelete
            // 
            btnDelete.Location = new System.Drawing.Point(27, 153);
            btnDelete.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(100, 28);
            btnDelete.TabIndex = 0;
            btnDelete.Text = "Delete";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += btnDelete_Click;
            // 
            // btnChange
            // 
            btnChange.Location = new System.Drawing.Point(27, 92);
            btnChange.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnChange.Name = "btnChange";
            btnChange.Size = new System.Drawing.Size(100, 28);
            btnChange.TabIndex = 0;
            btnChange.Text = "Change";
            btnChange.UseVisualStyleBackColor = true;
            btnChange.Click += btnChange_Click;
            // 
            // btnAdd
            // 
            btnAdd.Location = new System.Drawing.Point(27, 32);
          
            btnAdd.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(100, 28);
            btnAdd.TabIndex = 0;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += btnAdd_Click;
            // 
            // paInput
            // 
            paInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            paInput.Controls.Add(paACD);
            paInput.Controls.Add(paTop);
            paInput.Controls.Add(paBottom);
            paInput.Dock = System.Windows.Forms.DockStyle.Right;
            paInput.Location = new System.Drawing.Point(539, 0);
            paInput.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            paInput.Name = "paInput";
            paInput.Size = new System.Drawing.Size(578, 624);
            paInput.TabIndex = 6;
            // 
            // paACD
            // 
            paACD.AutoSize = true;
            paACD.Controls.Add(paOnOff);
            paACD.Controls.Add(paPhones);
            paACD.Controls.Add(paFull);
            paACD.Controls.Add(paBirthDate);
            paACD.Controls.Add(paDays);
            paACD.Controls.Add(paName);
            paACD.Controls.Add(lbKey);
            paACD.Controls.Add(cbKey);
            paACD.Dock = System.Windows.Forms.DockStyle.Fill;
            paACD.Location = new System.Drawing.Point(0, 70);
            paACD.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            paACD.Name = "paACD";
            paACD.Padding = new System.Windows.Forms.Padding(52, 0, 52, 0);
            paACD.Size = new System.Drawing.Size(576, 520);
            paACD.TabIndex = 9;
            // 
            // paOnOff
            // 
            paOnOff.Controls.Add(chOnOff);
            paOnOff.Location = new System.Drawing.Point(408, 63);
            paOnOff.Name = "paOnOff";
            paOnOff.Size = new System.Drawing.Size(162, 65);
            paOnOff.TabIndex = 12;
            // 
            // chOnOff
            // 
            chOnOff.AutoSize = true;
            chOnOff.Location = new System.Drawing.Point(0, 34);
            chOnOff.Name = "chOnOff";
            chOnOff.Size = new System.Drawing.Size(63, 20);
            chOnOff.TabIndex = 0;
            chOnOff.Text = "On/Off";
            chOnOff.UseVisualStyleBackColor = true;
            // 
            // paPhones
            // 
            paPhones.Controls.Add(tbPhones);
            paPhones.Controls.Add(tbEmails);
            paPhones.Controls.Add(chPhones);
            paPhones.Controls.Add(chEmails);
            paPhones.Location = new System.Drawing.Point(56, 196);
            paPhones.Name = "paPhones";
            paPhones.Size = new System.Drawing.Size(464, 124);
            paPhones.TabIndex = 11;
            // 
            // tbPhones
            // 
            tbPhones.Location = new System.Drawing.Point(1, 28);
            tbPhones.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbPhones.Name = "tbPhones";
            tbPhones.Size = new System.Drawing.Size(459, 22);
            tbPhones.TabIndex = 5;
            // 
            // tbEmails
            // 
            tbEmails.Location = new System.Drawing.Point(1, 94);
            tbEmails.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbEmails.Name = "tbEmails";
            tbEmails.Size = new System.Drawing.Size(459, 22);
            tbEmails.TabIndex = 5;
            // 
            // chPhones
            // 
            chPhones.AutoSize = true;
            chPhones.Location = new System.Drawing.Point(0, 4);
            chPhones.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            chPhones.Name = "chPhones";
            chPhones.Size = new System.Drawing.Size(72, 20);
            chPhones.TabIndex = 7;
            chPhones.Text = "Phones";
            chPhones.UseVisualStyleBackColor = true;
            chPhones.Click += chPhones_Click;
            // 
            // chEmails
            // 
            chEmails.AutoSize = true;
            chEmails.Location = new System.Drawing.Point(0, 71);
            chEmails.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            chEmails.Name = "chEmails";
            chEmails.Size = new System.Drawing.Size(67, 20);
            chEmails.TabIndex = 7;
            chEmails.Text = "Emails";
            chEmails.UseVisualStyleBackColor = true;
            chEmails.Click += chEmails_Click;
            // 
            // paFull
            // 
            paFull.Controls.Add(chNotes);
            paFull.Controls.Add(chAddress);
            paFull.Controls.Add(chFullname);
            paFull.Controls.Add(tbNotes);
            paFull.Controls.Add(tbAddress);
            paFull.Controls.Add(tbFullname);
            paFull.Location = new System.Drawing.Point(56, 318);
            paFull.Name = "paFull";
            paFull.Size = new System.Drawing.Size(464, 197);
            paFull.TabIndex = 10;
          
            // 
            // chNotes
            // 
            chNotes.AutoSize = true;
            chNotes.Location = new System.Drawing.Point(0, 142);
            chNotes.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            chNotes.Name = "chNotes";
            chNotes.Size = new System.Drawing.Size(55, 20);
            chNotes.TabIndex = 11;
            chNotes.Text = "Note";
            chNotes.UseVisualStyleBackColor = true;
            chNotes.Click += chNotes_Click;
            // 
            // chAddress
            // 
            chAddress.AutoSize = true;
            chAddress.Location = new System.Drawing.Point(1, 73);
            chAddress.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            chAddress.Name = "chAddress";
            chAddress.Size = new System.Drawing.Size(77, 20);
            chAddress.TabIndex = 12;
            chAddress.Text = "Address";
            chAddress.UseVisualStyleBackColor = true;
            chAddress.Click += chAddress_Click;
            // 
            // chFullname
            // 
            chFullname.AutoSize = true;
            chFullname.Location = new System.Drawing.Point(0, 9);
            chFullname.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            chFullname.Name = "chFullname";
            chFullname.Size = new System.Drawing.Size(87, 20);
            chFullname.TabIndex = 13;
            chFullname.Text = "Full Name";
            chFullname.UseVisualStyleBackColor = true;
            chFullname.Click += chFullname_Click;
            // 
            // tbNotes
            // 
            tbNotes.Location = new System.Drawing.Point(1, 166);
            tbNotes.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbNotes.Name = "tbNotes";
            tbNotes.Size = new System.Drawing.Size(459, 22);
            tbNotes.TabIndex = 8;
            // 
            // tbAddress
            // 
            tbAddress.Location = new System.Drawing.Point(1, 97);
            tbAddress.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbAddress.Name = "tbAddress";
            tbAddress.Size = new System.Drawing.Size(459, 22);
            tbAddress.TabIndex = 9;
            // 
            // tbFullname
            // 
            tbFullname.Location = new System.Drawing.Point(1, 33);
            tbFullname.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbFullname.Name = "tbFullname";
            tbFullname.Size = new System.Drawing.Size(459, 22);
            tbFullname.TabIndex = 10;
            // 
            // paBirthDate
            // 
            paBirthDate.Controls.Add(chBirthdate);
            paBirthDate.Controls.Add(dtBirthdate);
            paBirthDate.Location = new System.Drawing.Point(56, 127);
            paBirthDate.Name = "paBirthDate";
            paBirthDate.Size = new System.Drawing.Size(155, 65);
            paBirthDate.TabIndex = 9;
            // 
            // chBirthdate
            // 
            chBirthdate.AutoSize = true;
            chBirthdate.Location = new System.Drawing.Point(0, 9);
            chBirthdate.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            chBirthdate.Name = "chBirthdate";
            chBirthdate.Size = new System.Drawing.Size(81, 20);
            chBirthdate.TabIndex = 7;
            chBirthdate.Text = "BirthDate";
            chBirthdate.UseVisualStyleBackColor = true;
            chBirthdate.Click += chBirthdate_Click;
            // 
            // dtBirthdate
            // 
            dtBirthdate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dtBirthdate.Location = new System.Drawing.Point(0, 33);
            dtBirthdate.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            dtBirthdate.MinDate = new System.DateTime(1800, 1, 1, 0, 0, 0, 0);
            dtBirthdate.Name = "dtBirthdate";
            dtBirthdate.Size = new System.Drawing.Size(136, 22);
            dtBirthdate.TabIndex = 6;
            // 
            // paDays
            // 
            paDays.Controls.Add(lbDays);
            paDays.Controls.Add(nudDays);
            paDays.Location = new System.Drawing.Point(274, 63);
            paDays.Name = "paDays";
            paDays.Size = new System.Drawing.Size(128, 65);
            paDays.TabIndex = 9;
            // 
            // lbDays
            // 
            lbDays.AutoSize = true;
            lbDays.Location = new System.Drawing.Point(-3, 13);
            lbDays.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lbDays.Name = "lbDays";
            lbDays.Size = new System.Drawing.Size(85, 16);
            lbDays.TabIndex = 8;
            lbDays.Text = "Interval Days";
            // 
            // nudDays
            // 
            nudDays.Location = new System.Drawing.Point(1, 32);
            nudDays.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
            nudDays.Name = "nudDays";
            nudDays.Size = new System.Drawing.Size(120, 22);
            nudDays.TabIndex = 8;
            // 
            // paName
            // 
            paName.Controls.Add(tbName);
            paName.Controls.Add(lbName);
            paName.Controls.Add(cbName);
            paName.Location = new System.Drawing.Point(56, 63);
            paName.Name = "paName";
            paName.Size = new System.Drawing.Size(212, 65);
            paName.TabIndex = 9;
            // 
            // tbName
            // 
            tbName.Location = new System.Drawing.Point(0, 32);
            tbName.Margin = new System.Windows.Forms.Padding(52, 4, 52, 4);
            tbName.Name = "tbName";
            tbName.Size = new System.Drawing.Size(132, 22);
            tbName.TabIndex = 7;
            // 
            // lbName
            // 
            lbName.AutoSize = true;
            lbName.Location = new System.Drawing.Point(-3, 13);
            lbName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lbName.Name = "lbName";
            lbName.Size = new System.Drawing.Size(44, 16);
            lbName.TabIndex = 8;
            lbName.Text = "Name";
            // 
            // cbName
            // 
            cbName.FormattingEnabled = true;
            cbName.Location = new System.Drawing.Point(39, 32);
            cbName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            cbName.Name = "cbName";
            cbName.Size = new System.Drawing.Size(160, 24);
            cbName.TabIndex = 3;
            cbName.TextChanged += cbName_TextChanged;
            // 
            // lbKey
            // 
            lbKey.AutoSize = true;
            lbKey.Location = new System.Drawing.Point(56, 7);
            lbKey.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lbKey.Name = "lbKey";
            lbKey.Size = new System.Drawing.Size(30, 16);
            lbKey.TabIndex = 4;
            lbKey.Text = "Key";
            // 
            // cbKey
            // 
            cbKey.FormattingEnabled = true;
            cbKey.Location = new System.Drawing.Point(56, 26);
            cbKey.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            cbKey.Name = "cbKey";
            cbKey.Size = new System.Drawing.Size(160, 24);
            cbKey.TabIndex = 3;
            cbKey.SelectedIndexChanged += cbKey_SelectedIndexChanged;
            // 
            // paTop
            // 
            paTop.Controls.Add(paSearch);
            paTop.Dock = System.Windows.Forms.DockStyle.Top;
            paTop.Location = new System.Drawing.Point(0, 0);
            paTop.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            paTop.Name = "paTop";
            paTop.Size = new System.Drawing.Size(576, 70);
            paTop.TabIndex = 8;
            // 
            // paSearch
            // 
            paSearch.Controls.Add(lbSearchMask);
            paSearch.Controls.Add(tbSearchMask);
            paSearch.Location = new System.Drawing.Point(56, 3);
            paSearch.Name = "paSearch";
            paSearch.Size = new System.Drawing.Size(465, 66);
            paSearch.TabIndex = 12;
            // 
            // lbSearchMask
            // 
            lbSearchMask.AutoSize = true;
            lbSearchMask.Location = new System.Drawing.Point(-2, 11);
            lbSearchMask.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lbSearchMask.Name = "lbSearchMask";
            lbSearchMask.Size = new System.Drawing.Size(86, 16);
            lbSearchMask.TabIndex = 7;
            lbSearchMask.Text = "Search Mask";
            // 
            // tbSearchMask
            // 
            tbSearchMask.Location = new System.Drawing.Point(1, 31);
            tbSearchMask.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbSearchMask.Name = "tbSearchMask";
            tbSearchMask.Size = new System.Drawing.Size(463, 22);
            tbSearchMask.TabIndex = 6;
            // 
            // paBottom
            // 
            paBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            paBottom.Location = new System.Drawing.Point(0, 590);
            paBottom.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            paBottom.Name = "paBottom";
            paBottom.Size = new System.Drawing.Size(576, 32);
            paBottom.TabIndex = 6;
            // 
            // listView
            // 
            listView.Dock = System.Windows.Forms.DockStyle.Fill;
            listView.FormattingEnabled = true;
            listView.ItemHeight = 16;
            listView.Location = new System.Drawing.Point(0, 0);
            listView.Name = "listView";
            listView.Size = new System.Drawing.Size(539, 624);
            listView.TabIndex = 7;
            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1271, 672);
            Controls.Add(listView);
            Controls.Add(paInput);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            Name = "Form1";
            Text = "BotAsistant";
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            paInput.ResumeLayout(false);
            paInput.PerformLayout();
            paACD.ResumeLayout(false);
            paACD.PerformLayout();
            paOnOff.ResumeLayout(false);
            paOnOff.PerformLayout();
            paPhones.ResumeLayout(false);
            paPhones.PerformLayout();
            paFull.ResumeLayout(false);
            paFull.PerformLayout();
            paBirthDate.ResumeLayout(false);
            paBirthDate.PerformLayout();
            paDays.ResumeLayout(false);
            paDays.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(nudDays)).EndInit();
            paName.ResumeLayout(false);
            paName.PerformLayout();
            paTop.ResumeLayout(false);
            paSearch.ResumeLayout(false);
            paSearch.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Dispose frees this when it is set; InitializeComponent here leaves it null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button btnSubmit;
        private Panel panel1;
        private Panel panel2;
        private Button btnSetting;
        private Button btnShow;
        private Button btnSearch;
        private Button btnDelete;
        private Button btnChange;
        private Button btnAdd;
        private Button btnExit;
        private Button btnHelp;
        private Button btnSave;
        private Button btnCancel;
        private Panel paInput;
        private Panel paBottom;
        private Panel paTop;
        private Label lbSearchMask;
        private TextBox tbSearchMask;
        private Panel paACD;
        private DateTimePicker dtBirthdate;
        private Label lbKey;
        private CheckBox chEmails;
        private CheckBox chPhones;
        private CheckBox chBirthdate;
        private ComboBox cbName;
        private ComboBox cbKey;
        private TextBox tbEmails;
        private TextBox tbPhones;
        private NumericUpDown nudDays;
        private Panel paName;
        private TextBox tbName;
        private Label lbName;
        private Panel paDays;
        private Label lbDays;
        private Panel paBirthDate;
        private Panel paFull;
        private CheckBox chNotes;
        private CheckBox chAddress;
        private CheckBox chFullname;
        private TextBox tbNotes;
        private TextBox tbAddress;
        private TextBox tbFullname;
        private Panel paPhones;
        private Panel paSearch;
        private Panel paOnOff;
        private CheckBox chOnOff;
        /// <summary>
        /// This is the ListBox that WindowsInterface receives for output.
        /// </summary>
        private ListBox listView;
    }
}
