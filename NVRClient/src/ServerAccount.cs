/*
 * Holds one server's name, login and address settings as mutable properties, and turns them into a
 * text record.
 */
using System;

namespace NVRClient
{
    //서버 접속 정보: 서버명, ID, PW, IP, Port
    public class ServerAccount
    {
        public String Name { get; set; }
        public String ID { get; set; }
        public String PW { get; set; }
        public Boolean Use { get; set; }
        public String IP { get; set; }
        public Int32 Port { get; set; }
        /// <summary>
        /// Joins the fields with commas in the order Name, Use, ID, PW, IP, Port and ends with a
        /// semicolon, so records can be concatenated.
        /// </summary>
        public override string ToString()
        {
            return Name + "," + Use + "," + ID + "," + PW + "," + IP + "," + Port + ";";
        }
    }
}
