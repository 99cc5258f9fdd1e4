/*
 * Parses a semicolon-separated string of `name=value` pieces into five known fields: `Pwd`,
 * `Database`, `Server`, `Uid` and `CharSet`. Other pieces can be kept verbatim, and `ToString`
 * writes everything back out. Output puts the known fields first in a fixed order, then the kept
 * pieces in their input order.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace EvleZo.DbConnectionControls
{
    public class DbConnectionString
    {
        string _serverAddress;
        public string ServerAddress
        {
            get { return _serverAddress; }
            set { _serverAddress = value; }
        }

        string _dbName;
        public string DbName
        {
            get { return _dbName; }
            set { _dbName = value; }
        }

        string _user;
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        string _charSet;
        public string CharSet
        {
            get { return _charSet; }
            set { _charSet = value; }
        }

        /// <summary>
        /// Unrecognized pieces, kept exactly as split from the input (untrimmed) and in input
        /// order; only the parsing constructor fills this list.
        /// </summary>
        List<string> _extendedParams = new List<string>();




        public DbConnectionString()
        {
        }

        /// <summary>
        /// Passes `true`, so unrecognized pieces are kept and survive a round trip through
        /// `ToString`.
        /// </summary>
        public DbConnectionString(string connectionString)
            : this(connectionString, true)
        {
            
        }

        /// <summary>
        /// Null or empty input leaves every property null and the list empty. Names are matched
        /// exactly and case-sensitively, so "pwd=x" is not a password: it is kept as an extended
        /// piece when `storeExtendedParams` is true and dropped otherwise. A repeated known name
        /// keeps its last value.
        /// </summary>
        public DbConnectionString(string connectionString, bool storeExtendedParams)
        {
            if (!string.IsNullOrEmpty(connectionString))
            {
                var paramsTemp = connectionString.Split(new char[] {';'});

                foreach (var param in paramsTemp)
                {
                    // Skips the empty or blank pieces left by ";;" or a trailing ';'.
                    if (!string.IsNullOrWhiteSpace(param))
                    {
                        // The limit of two keeps '=' inside values, so "Pwd=a=b" gives "a=b";
                        // a piece without '=' has an empty value.
                        var paramTemp = param.Split(new char[] {'='}, 2);

                        var paramName = paramTemp[0].Trim();
                        // Both parts are trimmed, so " Server = db1 " sets `ServerAddress` to
                        // "db1".
                        var paramValue = paramTemp.Length > 1 ? paramTemp[1].Trim() : string.Empty;

                        if (paramName == "Pwd")
                        {
                            Password = paramValue;
                        }
                        else if (paramName == "Database")
                        {
                            DbName = paramValue;
                        }
                        else if (paramName == "Server")
                        {
                            ServerAddress = paramValue;
                        }
                        else if (paramName == "Uid")
                        {
                            User = paramValue;
                        }
                        else if (paramName == "CharSet")
                        {
                            CharSet = paramValue;
                        }
                            //lets save all configuration params which are not user/password/dbname/address/charset in connection string
                            //to maintain constant param indicies on serializing/deserializing
                            //(connection string is an ordered collection of 'param=value;'
                        else if (storeExtendedParams)
                        {
                            // The untrimmed original piece is stored, not the trimmed name and
                            // value.
                            _extendedParams.Add(param);
                        }
                    }
                }
            }
        }

        static void AddParamValue(StringBuilder builder, string paramName, string value)
        {
            // Null or empty values are skipped, so a known name given as "Pwd=" vanishes from the
            // output.
            if (!string.IsNullOrEmpty(value))
            {
                builder.AppendFormat("{0}={1};", paramName, value);
            }
        }



        /// <summary>
        /// For example, "Server=s;Foo=1;Pwd=p" becomes "Pwd=p;Server=s;Foo=1;". Known fields move
        /// ahead in the order `Pwd`, `Uid`, `Server`, `Database`, `CharSet`, and every piece ends
        /// with ';'.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();

            AddParamValue(builder, "Pwd", Password);
            AddParamValue(builder, "Uid", User);
            AddParamValue(builder, "Server", ServerAddress);
            AddParamValue(builder, "Database", DbName);
            AddParamValue(builder, "CharSet", CharSet);

            foreach (var param in _extendedParams)
            {
                // Each kept piece is written back as stored, including any surrounding whitespace.
                builder.Append(param).Append(';');
            }

            return builder.ToString();
        }
    }
}
