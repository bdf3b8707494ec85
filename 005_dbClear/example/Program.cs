using System;

namespace dbClear.Example
{
    // Runs one SQL statement (the first argument) on the local database db_talmevexCtrl; errors are ignored.
    class Program
    {
        static void Main(string[] args)
        {
            manageDB db = new manageDB();
            db.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "");
            db.Open();
            db.ExecuteNonQuery(args[0]);
            db.Close();
            Console.WriteLine("ran: " + args[0]);
        }
    }
}
