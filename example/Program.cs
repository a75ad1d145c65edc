// Does what a COM caller does: mono Example.exe HOST PORT USER PASSWORD "STATEMENT"
using System;
using KNmHoeleBD;

class Program
{
    static void Main(string[] args)
    {
        using (KNmHoele hoele = new KNmHoele())
        {
            hoele.Set_Appserver(args[0], args[1]);
            object l_data; string l_error;
            // The user and password go as one two-item array, and the code treats only a result of
            // 0 as a successful login, printing l_error beside the result either way.
            int l_login = hoele.ProgramLogin(new object[] { args[2], args[3] }, out l_data, out l_error);
            Console.WriteLine("Login result: " + l_login + " " + l_error);
            if (l_login != 0) return;
            Console.WriteLine("Server date: " + hoele.BuscarFechaServidor());
            int l_result = hoele.EjecutarSQL(new object[] { args[4] }, out l_data, out l_error);
            // l_data is cast to object[] to join it, so this line expects EjecutarSQL to have
            // returned an array.
            Console.WriteLine("EjecutarSQL: " + l_result + " " + String.Join(" ", (object[])l_data) + " " + l_error);
        }
    }
}
