// Stand-in for the maker's framework: the application's shared state (database, station,
// operator, clock) and the card readers. The card-reader device is replaced by a file: while a
// handler is connected, a timer reads the lines added to the file that the setting
// "FicheiroCartoes" names, each line one card number presented.
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using QuabeLor.Applications;
using QuabeLor.Business.Cartoes;
using QuabeLor.Business.Config.Operadores;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Sige3.Business
{
    public class Sige3AppBase
    {
        public delegate void EventCardReaded(ConnectCardResponse resp);

        static readonly Sige3AppBase instance = new Sige3AppBase();
        static Sige3Database database;
        static readonly Sige3Info info = new Sige3Info();

        EventCardReaded cardHandlers;
        Timer cardTimer;
        long cardFileRead;

        public static Sige3AppBase Instance { get { return instance; } }
        public static Sige3Info Info { get { return info; } }
        public static DateTime Now { get { return DateTime.Now; } }

        public static Sige3Database Database { get { return database; } }

        /// <summary>Opens the database file; a new file is built from the scripts in Data beside the program.</summary>
        public static void Open(string file)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            database = new Sige3Database(Path.Combine(dir, file), Path.Combine(dir, "Data"));
        }

        public static string Setting(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        public void CardReadersConnect(EventCardReaded h)
        {
            if (cardHandlers == null)
            {
                string file = CardFile();
                cardFileRead = File.Exists(file) ? new FileInfo(file).Length : 0;
                cardTimer = new Timer();
                cardTimer.Interval = 300;
                cardTimer.Tick += (s, e) => ReadCards();
                cardTimer.Start();
            }
            cardHandlers += h;
        }

        public void CardReadersDisConnect(EventCardReaded h)
        {
            cardHandlers -= h;
            if (cardHandlers == null && cardTimer != null)
            {
                cardTimer.Dispose();
                cardTimer = null;
            }
        }

        static string CardFile()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Setting("FicheiroCartoes"));
        }

        /// <summary>Hands each card number added to the file since the last read to the handlers.</summary>
        void ReadCards()
        {
            string file = CardFile();
            if (!File.Exists(file) || new FileInfo(file).Length <= cardFileRead) return;
            string text;
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.Seek(cardFileRead, SeekOrigin.Begin);
                text = new StreamReader(fs).ReadToEnd();
                cardFileRead = fs.Length;
            }
            foreach (string line in text.Split('\n'))
            {
                string number = line.Trim();
                if (number.Length == 0 || cardHandlers == null) continue;
                Cartao c = Cartao.GetByCardNumber(Database, number);
                cardHandlers(new ConnectCardResponse(c, c == null ? null : c.Utilizador));
            }
        }
    }

    /// <summary>This station (the setting "Posto") and the operator signed in.</summary>
    public class Sige3Info
    {
        public string Computer { get { return Sige3AppBase.Setting("Posto"); } }
        public Operador Operator { get; set; }
    }

    public class Result
    {
        public Result(bool ok, string message) { Ok = ok; Message = message; }
        public bool Ok { get; private set; }
        public string Message { get; private set; }
    }

    public class Result<T>
    {
        public bool NotOk { get; private set; }
        public string Message { get; private set; }
        public T Value { get; private set; }
        public static Result<T> Error(string msg) { return new Result<T> { NotOk = true, Message = msg }; }
        public static Result<T> NewOk(T value) { return new Result<T> { Value = value }; }
    }
}
