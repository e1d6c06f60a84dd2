/*
 * Hashes passwords with bcrypt and checks a plain password against a stored hash, with both calls
 * delegated to BCrypt.Net.
 */
using BCrypt;

namespace BCrypto
{
    public class Blowfish
    {
        /// <summary>
        /// The work factor is a base-2 exponent: 12 gives 4096 key-expansion rounds, and each added
        /// step doubles hashing time.
        /// </summary>
        public string Hash(string password, int workFactor=12)
        {
            return BCrypt.Net.BCrypt.HashPassword(password, workFactor, false);
        }
         
         public bool Verify(string pw, string hash)
        {
            
            // we cannot verify anything without valid argumets
            if (pw == "" || hash == "")
            {
                return false;
            }
            return BCrypt.Net.BCrypt.Verify(pw, hash, false, BCrypt.Net.HashType.SHA384);
        }
    }
}
