// Stand-in for Android's dialogs: an AlertDialog asks on the console. It prints its title and the current
// text; the line read becomes the text (an empty line keeps it) and runs OK; end of input runs Cancel.
using System;
using Android.Content;
using Android.Widget;

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Widget
{
    public class EditText
    {
        public EditText(Context context)
        {
        }

        public string Text { get; set; }
    }
}

namespace Android.App
{
    public class AlertDialog
    {
        public class Builder
        {
            string title;
            EditText view;
            EventHandler<DialogClickEventArgs> positive;
            EventHandler<DialogClickEventArgs> negative;

            public Builder(Context context)
            {
            }

            public void SetTitle(string title) => this.title = title;

            public void SetView(EditText view) => this.view = view;

            public void SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => positive = handler;

            public void SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => negative = handler;

            public void Show()
            {
                Console.WriteLine(title + " [" + view.Text + "]");
                string line = Console.ReadLine();
                if (line == null)
                {
                    negative(this, new DialogClickEventArgs());
                    return;
                }
                if (line != "")
                {
                    view.Text = line;
                }
                positive(this, new DialogClickEventArgs());
            }
        }
    }
}
