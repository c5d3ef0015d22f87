/*
 * Decodes a scrambled 64-bit license key into an employee limit, trial count, product, server and
 * installation number, and derives a license state from those fields and the current count of
 * active employees. A License is loaded either from a key value or from the database through
 * spLicense, and can be re-encoded with a new product and saved. All packing, checksumming and bit
 * mapping goes through the nested LicenseMatrix, so encoding in RecalculateKey and decoding in
 * DecodeLicenseKey must keep the same field layout.
 */
namespace WellaRia
{
  using System;
  using System.Data;
  using System.Data.SqlClient;

  using WelleFen;

  public class License
  {
    /// <summary>
    /// The key as last set or saved; SetKey may replace the loaded key with a rebuilt one, so this
    /// can differ from what the database holds.
    /// </summary>
    internal long m_lKey;

    /// <summary>
    /// Decoded as a byte times 25, so it is always a multiple of 25, from 0 upward.
    /// </summary>
    public int LicensedEmployees;
    public int TrialsRemaining;
    public ProductEnum ProductID;
    public int ServerID;
    public LicenseStateEnum State;
    public int ActiveEmployees;
    public int ServerIDValid;
    public int InstallationID;
    internal string m_tProduct;

    /// <summary>
    /// Each Is* test masks State with one flag, so a state counts as matching whenever its value
    /// contains all of that flag's bits.
    /// </summary>
    public bool IsLicensed()
    {
      return (this.State & LicenseStateEnum.Licensed) == LicenseStateEnum.Licensed;
    }

    public bool IsAlmostUnlicensed()
    {
      return (this.State & LicenseStateEnum.Warning) == LicenseStateEnum.Warning;
    }

    public bool IsKeyUnlicensed()
    {
      return (this.State & LicenseStateEnum.ChangeKey) == LicenseStateEnum.ChangeKey;
    }

    public bool IsTrial()
    {
      return (this.State & LicenseStateEnum.Trial) == LicenseStateEnum.Trial;
    }

    /// <summary>
    /// State is copied as it is, not recomputed, so the target keeps this object's ActiveEmployees
    /// and state even if its own inputs were different.
    /// </summary>
    public void CopyTo(License target)
    {
      target.m_lKey = this.m_lKey;
      target.LicensedEmployees = this.LicensedEmployees;
      target.TrialsRemaining = this.TrialsRemaining;
      target.ProductID = this.ProductID;
      target.ServerID = this.ServerID;
      target.ServerIDValid = this.ServerIDValid;
      target.m_tProduct = this.m_tProduct;

      target.ActiveEmployees = this.ActiveEmployees;
      target.State = this.State;
      target.InstallationID = this.InstallationID;
    }

    public void SaveProductID(SqlConnection openConnection, ProductEnum productID)
    {
      SqlCommand command = Data.CreateSqlCommand("spLicenseKeyUpdate2", openConnection);
      this.MySaveProductID(command, productID);
    }

    public void SaveProductID(SqlTransaction transaction, ProductEnum productID)
    {
      SqlCommand command = Data.CreateSqlCommand("spLicenseKeyUpdate2", transaction);
      this.MySaveProductID(command, productID);
    }

    /// <summary>
    /// The new key is built and validated first, so an invalid combination throws before anything
    /// reaches the database; the in-memory key and product change only after the command has run
    /// without error.
    /// </summary>
    private void MySaveProductID(SqlCommand command, ProductEnum productID)
    {
      long key = this.RecalculateKey(this.LicensedEmployees, this.TrialsRemaining, productID, this.ServerID, this.InstallationID);
      command.Parameters.Add("@key", SqlDbType.BigInt).Value = key;
      command.ExecuteNonQuery();
      this.m_lKey = key;
      this.ProductID = productID;
      this.SetProduct();
    }

    /// <summary>
    /// Packs the fields into one long: employees divided by 25 at bit 8, trials at bit 16, server
    /// at bit 24, product at bit 32 and installation at bit 48. For example, 110 employees gives
    /// 110 / 25 = 4, then 4 * 256 = 1024, which decodes back as 100, so the count is rounded down
    /// to a multiple of 25. Each value has to fit in its field, or its high bits overlap the next
    /// field.
    /// </summary>
    private long RecalculateKey(int licensedEmployees, int trialsRemaining, ProductEnum productID, int serverID, int installationID)
    {
      LicenseMatrix matrix = new LicenseMatrix();
      long bits;

      bits = 0;
      bits |= licensedEmployees / 25L * 256L;
      bits |= trialsRemaining * 65536L;
      bits |= (int) productID * 4294967296L;
      bits |= serverID * 16777216L;
      bits |= installationID * 281474976710656L;
      // The checksum goes into the low bits, which are left free by the fields; DecodeLicenseKey
      // recounts it to accept or reject a key.
      bits |= matrix.CountBits(bits);

      long key = matrix.Scramble(bits);
      // The key is checked by building a fresh License from it with this object's active count and
      // valid server ID, and is rejected unless that License reports itself licensed.
      License license = new License(key, this.ActiveEmployees, this.ServerIDValid);
      if (!license.IsLicensed())
        throw new ApplicationException("Attempt to update license key failed because license key would be invalid.");

      return key;
    }

    public void Save(SqlConnection openConnection)
    {
      try
      {
        Data.ExecuteCommand(openConnection, "spLicenseKeyUpdate", "@key", this.m_lKey);
      }
      catch (SqlException ex)
      {
        // This SQL error number is turned into a message saying the key was already used; any
        // other SqlException is thrown again.
        if (ex.Number == 2627)
          throw new FriendlyException("Our records indicate that this key has already been used.");

        throw ex;
      }
    }

    /// <summary>
    /// The checks run in order and the first match wins: an empty key, then a server mismatch, then
    /// trial buckets when no employees are licensed, then over-limit buckets, and only then
    /// Licensed.
    /// </summary>
    private LicenseStateEnum GetState()
    {
      LicenseStateEnum state;
      // The mask leaves some bits out of the test, so a key whose only set bits are those is still
      // treated as empty.
      if ((this.Key & 0x7fffff7fff7fffff) == 0)
        state = LicenseStateEnum.EmptyKey;
      else if (this.ServerID != this.ServerIDValid)
        state = LicenseStateEnum.ServerIDMismatch;
      else if (this.LicensedEmployees == 0)
      {
        if (this.TrialsRemaining == 0)
          state = LicenseStateEnum.TrialExpired;
        else if (this.TrialsRemaining == 1)
          state = LicenseStateEnum.Trial1Left;
        else if (this.TrialsRemaining < 10)
          state = LicenseStateEnum.TrialLess10;
        else
          state = LicenseStateEnum.Trial10Plus;
      }
      else if (this.ActiveEmployees > this.LicensedEmployees && this.LicensedEmployees < 6375)
      {
        if (this.TrialsRemaining == 0)
          state = LicenseStateEnum.TooManyExpired;
        else if (this.TrialsRemaining == 1)
          state = LicenseStateEnum.TooMany1Left;
        else if (this.TrialsRemaining < 10)
          state = LicenseStateEnum.TooManyLess10;
        else
          state = LicenseStateEnum.TooMany;
      }
      else
        state = LicenseStateEnum.Licensed;

      return state;
    }

    /// <summary>
    /// ActiveEmployees and ServerIDValid have to be set before SetKey, because SetKey compares
    /// against the server ID and GetState reads the active count.
    /// </summary>
    public License(long key, int activeEmployees, int serverIDvalid)
    {
      this.ActiveEmployees = activeEmployees;
      this.ServerIDValid = serverIDvalid;

      this.SetKey(key);
    }

    public License(SqlConnection openConnection)
    {
      // Only employees matching TriState.True are counted, and this must happen before SetKey
      // computes the state.
      this.ActiveEmployees = Employees.Count(openConnection, TriState.True);

      SqlCommand command = Data.CreateSqlCommand("spLicense", openConnection);
      SqlParameter x = command.Parameters.Add("@x", SqlDbType.BigInt);
      x.Direction = ParameterDirection.Output;
      SqlParameter key = command.Parameters.Add("@y", SqlDbType.BigInt);
      key.Direction = ParameterDirection.Output;
      command.ExecuteNonQuery();

      // @x is a second scrambled value; only its server byte, bits 24 to 31, is used here, and no
      // checksum is tested on it.
      LicenseMatrix matrix = new LicenseMatrix();
      long unscrambled;
      unscrambled = matrix.Unscramble((long) x.Value);
      long serverIDValid = (unscrambled & 0xff000000) / 0x1000000;
      this.ServerIDValid = (int) serverIDValid;

      this.SetKey((long) key.Value);
      this.SetProduct();
    }

    public string Product
    {
      get
      {
        return this.m_tProduct;
      }
    }

    private void SetProduct()
    {
      if (this.m_lKey == 0)
        this.m_tProduct = "Northfield Software";
      else
        this.m_tProduct = Products.GetName(this.ProductID);
    }

    public long Key
    {
      get { return this.m_lKey; }
    }

    /// <summary>
    /// Decodes the key into the fields, sets the product name, may rebuild the key, and only then
    /// computes State, so State always reflects the final key.
    /// </summary>
    private void SetKey(long key)
    {
      int productID;
      DecodeLicenseKey(key, this.ServerIDValid, out this.ServerID, out this.LicensedEmployees, out this.TrialsRemaining, out productID, out this.InstallationID);
      this.ProductID = (ProductEnum) productID;
      this.SetProduct();

      // A trial key, one with no licensed employees, that names a different nonzero server is
      // re-encoded for the valid server. The new key is kept in memory only and is not saved here.
      if (this.ServerID != 0 && this.LicensedEmployees == 0 && this.ServerIDValid != this.ServerID)
      {
        key = this.RecalculateKey(this.LicensedEmployees, this.TrialsRemaining, this.ProductID, this.ServerIDValid, this.InstallationID);
        this.ServerID = this.ServerIDValid;
      }

      this.m_lKey = key;
      this.State = this.GetState();
    }

    /// <summary>
    /// Every output starts at zero, and a key whose checksum does not match leaves them all at
    /// zero, which GetState then reports as an empty key.
    /// </summary>
    private static void DecodeLicenseKey(long key, int serverIDValid, out int serverID, out int employees, out int trials, out int productID, out int id)
    {
      LicenseMatrix matrix = new LicenseMatrix();
      long unscrambled;

      employees = 0;
      trials = 0;
      productID = 0;
      id = 0;
      serverID = 0;

      unscrambled = matrix.Unscramble(key);
      // The low six bits hold the stored checksum. The whole low byte is then cleared by XOR, so
      // the count is taken over the field bits alone, the same value the encoder counted before it
      // added the checksum.
      long csum = unscrambled & 0x3f;
      long crosssum = unscrambled & 0xff;
      unscrambled ^= crosssum;
      if (csum == matrix.CountBits(unscrambled))
      {
        long result;
        result = (unscrambled & 0xff000000) / 0x1000000;
        serverID = (int) result;
        result = (unscrambled & 0xff00) / 0x100;
        // Example: an employee byte of 4 gives 4 * 25 = 100 licensed employees.
        employees = (int) result * 25;
        result = (unscrambled & 0xff0000) / 0x10000;
        trials = (int) result;
        result = (unscrambled & 0xffff00000000) / 0x100000000;
        productID = (int) result;
        result = (unscrambled & 0x7fff000000000000) / 0x1000000000000;
        id = (int) result;
      }
    }

    #region LicenseMatrix utility class
    /// <summary>
    /// A fixed table of mask pairs: Scramble sets the first mask of each row whose second mask is
    /// set in the input, and Unscramble does the reverse.
    /// </summary>
    private class LicenseMatrix
    {
      /// <summary>
      /// Each row holds two entries: index 0 is tested against keys, index 1 against unscrambled
      /// bit layouts.
      /// </summary>
      private long[][] m_iMatrix;

      public LicenseMatrix()
      {
        this.m_iMatrix = new long[63][];
        this.m_iMatrix[0] = new long[2] { 0x0000800000000000, 0x0000000000000001 };
        this.m_iMatrix[1] = new long[2] { 0x0000000000000800, 0x0000000000000002 };
        this.m_iMatrix[2] = new long[2] { 0x0000000000000004, 0x0000000000000004 };
        this.m_iMatrix[3] = new long[2] { 0x0001000000000000, 0x0000000000000008 };
        this.m_iMatrix[4] = new long[2] { 0x0000000400000000, 0x0000000000000010 };
        this.m_iMatrix[5] = new long[2] { 0x2000000000000000, 0x0000000000000020 };
        this.m_iMatrix[6] = new long[2] { 0x0000008000000000, 0x0000000000000040 };
        this.m_iMatrix[7] = new long[2] { 0x0000000000800000, 0x0000000000000080 };
        this.m_iMatrix[8] = new long[2] { 0x0000000000000400, 0x0000000000000100 };
        this.m_iMatrix[9] = new long[2] { 0x0000000000100000, 0x0000000000000200 };
        this.m_iMatrix[10] = new long[2] { 0x0000000000000200, 0x0000000000000400 };
        this.m_iMatrix[11] = new long[2] { 0x0400000000000000, 0x0000000000000800 };
        this.m_iMatrix[12] = new long[2] { 0x0000004000000000, 0x0000000000001000 };
        this.m_iMatrix[13] = new long[2] { 0x0000000001000000, 0x0000000000002000 };
        this.m_iMatrix[14] = new long[2] { 0x0000000000040000, 0x0000000000004000 };
        this.m_iMatrix[15] = new long[2] { 0x0000000000002000, 0x0000000000008000 };
        this.m_iMatrix[16] = new long[2] { 0x0000000000004000, 0x0000000000010000 };
        this.m_iMatrix[17] = new long[2] { 0x0004000000000000, 0x0000000000020000 };
        this.m_iMatrix[18] = new long[2] { 0x0000000000080000, 0x0000000000040000 };
        this.m_iMatrix[19] = new long[2] { 0x0200000000000000, 0x0000000000080000 };
        this.m_iMatrix[20] = new long[2] { 0x0000000020000000, 0x0000000000100000 };
        this.m_iMatrix[21] = new long[2] { 0x0000000002000000, 0x0000000000200000 };
        this.m_iMatrix[22] = new long[2] { 0x0000100000000000, 0x0000000000400000 };
        this.m_iMatrix[23] = new long[2] { 0x4000000000000000, 0x0000000000800000 };
        this.m_iMatrix[24] = new long[2] { 0x0010000000000000, 0x0000000001000000 };
        this.m_iMatrix[25] = new long[2] { 0x0000000800000000, 0x0000000002000000 };
        this.m_iMatrix[26] = new long[2] { 0x0000001000000000, 0x0000000004000000 };
        this.m_iMatrix[27] = new long[2] { 0x0000000000001000, 0x0000000008000000 };
        this.m_iMatrix[28] = new long[2] { 0x0000000100000000, 0x0000000010000000 };
        this.m_iMatrix[29] = new long[2] { 0x0000000000020000, 0x0000000020000000 };
        this.m_iMatrix[30] = new long[2] { 0x0002000000000000, 0x0000000040000000 };
        this.m_iMatrix[31] = new long[2] { 0x0000000000000002, 0x0000000080000000 };
        this.m_iMatrix[32] = new long[2] { 0x0020000000000000, 0x0000000100000000 };
        this.m_iMatrix[33] = new long[2] { 0x0000000000000001, 0x0000000200000000 };
        this.m_iMatrix[34] = new long[2] { 0x0000010000000000, 0x0000000400000000 };
        this.m_iMatrix[35] = new long[2] { 0x0000002000000000, 0x0000000800000000 };
        this.m_iMatrix[36] = new long[2] { 0x0000000008000000, 0x0000001000000000 };
        this.m_iMatrix[37] = new long[2] { 0x0000200000000000, 0x0000002000000000 };
        this.m_iMatrix[38] = new long[2] { 0x0000000010000000, 0x0000004000000000 };
        this.m_iMatrix[39] = new long[2] { 0x0080000000000000, 0x0000008000000000 };
        this.m_iMatrix[40] = new long[2] { 0x0000000000000008, 0x0000010000000000 };
        this.m_iMatrix[41] = new long[2] { 0x0000000004000000, 0x0000020000000000 };
        this.m_iMatrix[42] = new long[2] { 0x0000000000008000, 0x0000040000000000 };
        this.m_iMatrix[43] = new long[2] { 0x0000000000000100, 0x0000080000000000 };
        this.m_iMatrix[44] = new long[2] { 0x1000000000000000, 0x0000100000000000 };
        this.m_iMatrix[45] = new long[2] { 0x0000000000200000, 0x0000200000000000 };
        this.m_iMatrix[46] = new long[2] { 0x0000000200000000, 0x0000400000000000 };
        this.m_iMatrix[47] = new long[2] { 0x0000000000400000, 0x0000800000000000 };
        this.m_iMatrix[48] = new long[2] { 0x0800000000000000, 0x0001000000000000 };
        this.m_iMatrix[49] = new long[2] { 0x0000040000000000, 0x0002000000000000 };
        this.m_iMatrix[50] = new long[2] { 0x0100000000000000, 0x0004000000000000 };
        this.m_iMatrix[51] = new long[2] { 0x0040000000000000, 0x0008000000000000 };
        this.m_iMatrix[52] = new long[2] { 0x0000000000000010, 0x0010000000000000 };
        this.m_iMatrix[53] = new long[2] { 0x0000000040000000, 0x0020000000000000 };
        this.m_iMatrix[54] = new long[2] { 0x0008000000000000, 0x0040000000000000 };
        this.m_iMatrix[55] = new long[2] { 0x0000020000000000, 0x0080000000000000 };
        this.m_iMatrix[56] = new long[2] { 0x0000400000000000, 0x0100000000000000 };
        this.m_iMatrix[57] = new long[2] { 0x0000000000000080, 0x0200000000000000 };
        this.m_iMatrix[58] = new long[2] { 0x0000080000000000, 0x0400000000000000 };
        this.m_iMatrix[59] = new long[2] { 0x0000000000010000, 0x0800000000000000 };
        this.m_iMatrix[60] = new long[2] { 0x0000000080000000, 0x1000000000000000 };
        this.m_iMatrix[61] = new long[2] { 0x0000000000000040, 0x2000000000000000 };
        this.m_iMatrix[62] = new long[2] { 0x0000000000000020, 0x4000000000000000 };
      }

      /// <summary>
      /// Each row is tested on its own and its results are combined with OR, so input bits that no
      /// row's second mask covers are dropped from the key.
      /// </summary>
      public long Scramble(long bits)
      {
        long key = 0;
        foreach (long[] matrix in this.m_iMatrix)
        {
          if ((bits & matrix[1]) != 0)
          {
            key |= (long) matrix[0];
          }
        }

        return key;
      }

      /// <summary>
      /// Mirrors Scramble, with the roles of the two masks in each row swapped.
      /// </summary>
      public long Unscramble(long key)
      {
        long bits = 0;
        foreach (long[] matrix in this.m_iMatrix)
        {
          if ((key & matrix[0]) != 0)
          {
            bits |= (long) matrix[1];
          }
        }

        return bits;
      }

      /// <summary>
      /// Counts the rows whose first mask hits the value; both the encoder and the decoder use this
      /// count as the checksum.
      /// </summary>
      public long CountBits(long key)
      {
        long count = 0;
        foreach (long[] matrix in this.m_iMatrix)
        {
          if ((key & matrix[0]) != 0)
            count++;
        }

        return count;
      }
    }
    #endregion
  }
}
