/*
 * Keeps an in-memory database of time zones, time zone groups and countries, indexed in sorted
 * dictionaries by code, by a packed offset key and by English and display name. Initialize sets
 * the data directory, builds a fresh instance and fills it with Load from an XML tagged file, plus
 * an optional per-language file of country display names. Lookups go through GetTimeZone,
 * GetCountry and GetPlace. Convert rebuilds all indexes from source XML exports and then writes
 * them back with Save, so time zones must be indexed before the countries that refer to them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evroren.Base.IO;
using Evroren.Base.Astro;
using Evroren.Base.Sys;
using Evroren.Database.Properties;
using DX = DevExpress.XtraEditors;
using F = System.Windows.Forms;

namespace Evroren.Database.Data
{
  /// <summary>
  /// internal place database
  /// </summary>
  public class PlaceDatabase : IPlaceDatabase
  {
    /// <summary>
    /// data directory containing time zone and country data
    /// </summary>
    internal static String dataDirectory;


    #region // records and properties

    /// <summary>
    /// singleton place database instance
    /// </summary>
    public static PlaceDatabase Instance
    {
      get
      { 
        // Before Initialize runs, this is the empty database created by the field initializer, not
        // a loaded one.
        return instance; 
      }
    }

    /// <summary>
    /// time zone collection
    /// </summary>
    public IEnumerable<TimeZoneGroup> TimeZoneGroups
    {
      get
      {
        // Groups are keyed by their Delta shifted left by 8, so they come out in ascending offset
        // order.
        return timeZoneGroupsByDelta.Values;
      }
    }

    /// <summary>
    /// country collection
    /// </summary>
    public IEnumerable<Country> Countries
    {
      get
      {
        // Sorted by display name, so a localized list is ordered by the names the user sees.
        return countriesByDisplayName.Values;
      }
    }

    /// <summary>
    /// Explicit interface members forward to the public overloads that return the concrete types.
    /// </summary>
    Base.Astro.ITimeZone IPlaceDatabase.GetTimeZone(string code)
    {
      return GetTimeZone(code);
    }

    IPlace IPlaceDatabase.GetPlace(string name)
    {
      return GetPlace(name);
    }

    #endregion


    #region // public methods

    /// <summary>
    /// initialize the place database
    /// </summary>
    public static void Initialize()
    {
      // Save, Load and the conversion code all build their paths from this static directory, so it
      // must be set before any of them runs.
      dataDirectory = Config.DataDirectory + "\\places";

      // The current status message is saved here and restored after loading, also when Load
      // throws.
      Status.Instance.PushMessage();
      Status.Instance.Message = Resources.Status_LoadingPlaceDatabase;

      // The new instance replaces the one made by the field initializer even if Load then throws;
      // Birth is only pointed at it after a successful load.
      instance = new PlaceDatabase();
      try
      {
        instance.Load();
      }
      finally
      {
        Status.Instance.PopMessage();
      }

      Birth.PlaceDatabase = instance;
    }
    
    /// <summary>
    /// clear the contents of the database
    /// </summary>
    public void Clear()
    {
      // Convert calls this so that conversion starts from empty indexes; Add on a non-empty map
      // would throw on repeated codes or names.
      timeZonesByCode.Clear();
      timeZonesByDelta.Clear();
      timeZoneGroupsByCode.Clear();
      timeZoneGroupsByDelta.Clear();
      countriesByCode.Clear();
      countriesByName.Clear();
      countriesByDisplayName.Clear();
    }


    #region // public getters

    /// <summary>
    /// returns time zone by its code
    /// </summary>
    public TimeZone GetTimeZone(string code)
    {
      TimeZone zone;

      // Unknown codes yield null rather than an exception.
      if (timeZonesByCode.TryGetValue(code, out zone))
        return zone;

      return null;
    }

    /// <summary>
    /// returns time zone by zone time description
    /// </summary>
    public TimeZone GetTimeZone(TimeDesc desc, TimeZoneType type)
    {
      int delta;

      // The offset is packed the same way AddTimeZone does it: hours times 100 plus minutes,
      // negative when west. For example, 5:30 west gives -530.
      switch (desc.Kind)
      {
        case TimeKind.UniversalTime:
          delta = 0;
          break;

        case TimeKind.LocalMeanTime:
          // Local mean time maps to the fixed delta -9999, so only a zone stored with that Delta
          // can match.
          delta = -9999;
          break;
        
        default:
          delta = desc.ZoneHour * 100 + desc.ZoneMinute;
          if (desc.ZoneWest)
            delta = -delta;
          break;
      }

      // The low byte is left at 0, which is the slot of the first zone stored with this offset and
      // type. Any later duplicates sit at 1, 2 and so on and are not returned. For example, -530
      // with Summer (1) gives (-8480 | 1) << 8 = -2170624.
      int key = ((delta << 4) | (int)type) << 8;
      TimeZone zone;

      if (timeZonesByDelta.TryGetValue(key, out zone))
        return zone;

      return null;
    }

    /// <summary>
    /// returns country by formatted country name
    /// </summary>
    public Country GetCountry(string name)
    {
      // Tries code, then English name, then display name; the first match wins.
      Country country;

      if (countriesByCode.TryGetValue(name, out country))
        return country;

      if (countriesByName.TryGetValue(name, out country))
        return country;

      if (countriesByDisplayName.TryGetValue(name, out country))
        return country;

      return null;
    }
    
    /// <summary>
    /// returns place by formatted place name
    /// </summary>
    public Place GetPlace(string name)
    {
      // Splits at the first comma only, so "Boston, USA, Massachusetts" looks up place "Boston" in
      // the country named "USA, Massachusetts". A string without a comma gives null.
      int i = name.IndexOf(',');
      if (i < 0)
        return null;

      Country country = GetCountry(name.Substring(i + 1).Trim());
      if (country == null)
        return null;

      return country.GetPlace(name.Substring(0, i).Trim());
    }

    #endregion


    #region // user interface

    /// <summary>
    /// shows a time zone browser dialogue
    /// </summary>
    public F.DialogResult ShowTimeZoneBrowser(TimeDesc timedesc)
    {
      return Gui.TimeZoneBrowser.Instance.ShowDialog(timedesc);
    }

    /// <summary>
    /// shows a place browser dialogue
    /// </summary>
    public F.DialogResult ShowPlaceBrowser(Birth pbirth)
    {
      return Gui.PlaceBrowser.Instance.ShowDialog(pbirth);
    }

    #endregion

    #region // database manipulation

    /// <summary>
    /// save internal data
    /// </summary>
    public void Save()
    {
      // The base file always holds English names. Zones are written in packed-key order and
      // countries in English-name order.
      TaggedWriter writer = new XmlTaggedWriter(dataDirectory + "\\_countries.dat");

      writer.Descend("EvrorenCountries");
      writer.AddAttribute("version", "5.0");

      foreach (TimeZone zone in timeZonesByDelta.Values)
      {
        writer.Descend("TimeZone");
        writer.Save(zone);
        writer.Ascend();
      }

      foreach (Country country in countriesByName.Values)
      {
        writer.Descend("Country");
        writer.Save(country);
        writer.Ascend();
      }

      writer.Close();

      // Display names are kept in a separate per-language file. Only countries whose display name
      // differs from the English name are written there.
      if (Config.Language != "en-US")
      {
        string langdir = dataDirectory + "\\" + Config.Language;
        // CreateDirectory does nothing if the directory already exists.
        Directory.CreateDirectory(langdir);

        writer = new XmlTaggedWriter(langdir + "\\_countries.dat");
        writer.Descend("EvrorenCountriesLoc");
        writer.AddAttribute("version", "5.0");

        foreach (Country country in countriesByDisplayName.Values)
        {
          if (country.DisplayName != country.Name)
          {
            writer.Descend("Country");
            writer.AddAttribute("Code", country.Code);
            writer.AddAttribute("DisplayName", country.DisplayName);
            writer.Ascend();
          }
        }

        writer.Close();
      }
    }

    /// <summary>
    /// load internal data
    /// </summary>
    public void Load()
    {
      String path = dataDirectory + "\\_countries.dat";

      TaggedReader reader = new XmlTaggedReader(path);

      // Checks the root tag before reading any records.
      if (reader.Descend() != "EvrorenCountries")
        throw new Exception(String.Format("file is not a Evroren country database file: {0}", path));

      for (; ; )
      {
        String what = reader.Descend();
        if (what == null)
          break;

        // Tags other than TimeZone and Country are skipped, since the Ascend below still runs for
        // them.
        switch (what)
        {
          case "TimeZone":
            {
              TimeZone zone = new TimeZone();

              reader.Load(zone);

              AddTimeZone(zone);
            }
            break;


          case "Country":
            {
              Country country = new Country();

              reader.Load(country);

              // Add throws on a repeated code or name, which aborts the whole load.
              countriesByCode.Add(country.Code, country);
              countriesByName.Add(country.Name, country);

              // The display name is reset to the English name here. A different display name can
              // only come from the localization file read below.
              country.DisplayName = country.Name;
              countriesByDisplayName.Add(country.DisplayName, country);
            }
            break;
        }

        reader.Ascend();
      }

      reader.Close();

      // Runs only after every zone is read, so groups that share an offset get their slots in
      // group-code order.
      FinalizeTimeZoneGroups();

      if (Config.Language != "en-US")
      {
        path = dataDirectory + "\\" + Config.Language + "\\_countries.dat";

        if (File.Exists(path))
        {
          reader = new XmlTaggedReader(path);
          if (reader.Descend() != "EvrorenCountriesLoc")
            throw new Exception(String.Format("file is not a Evroren country database localization file: {0}", path));

          // Reading stops at the first tag that is not Country or at the end of the file.
          while (reader.Descend() == "Country")
          {
            if (reader.NextAttribute("Code"))
            {
              String code = reader.Read<String>();

              // GetCountry also matches English and display names, so the Code attribute resolves
              // even if it holds a name.
              Country country = GetCountry(code);
              if (country == null)
                throw new Exception("unknown country: " + code);

              if (reader.NextAttribute("DisplayName"))
              {
                // The old key is removed before the new one is added, so the display-name index
                // stays consistent. A new name that equals another country's display name makes
                // Add throw.
                countriesByDisplayName.Remove(country.DisplayName);
                country.DisplayName = reader.Read<String>();
                countriesByDisplayName.Add(country.DisplayName, country);
              }
            }

            reader.Ascend();
          }

          reader.Close();
        }
      }
    }
    #endregion

    #endregion


    #region // database construction interface

    /// <summary>
    /// add given time zone to a time zone group
    /// </summary>
    internal TimeZoneGroup AddTimeZoneToGroup(TimeZone zone, String grpcode, int grporder)
    {
      TimeZoneGroup grp;
      // A group is created the first time its code is seen. Later zones with the same code join it
      // at the given order.
      if (!timeZoneGroupsByCode.TryGetValue(grpcode, out grp))
      {
        grp = new TimeZoneGroup();
        timeZoneGroupsByCode.Add(grpcode, grp);
      }

      zone.Group = grp;
      zone.GroupOrder = grporder;

      grp.Members.Add(grporder, zone);

      return grp;
    }

    private void FinalizeTimeZoneGroups()
    {
      // Each group gets the first free slot under its offset key. For example, three groups with
      // Delta 100 get keys 25600, 25601 and 25602.
      foreach (TimeZoneGroup grp in timeZoneGroupsByCode.Values)
      {
        int key = grp.Delta << 8;
        int dup = 0;
        for (; ; )
        {
          if (!timeZoneGroupsByDelta.ContainsKey(key | dup))
          {
            timeZoneGroupsByDelta.Add(key | dup, grp);
            break;
          }

          dup++;
        }
      }
    }

    private void AddTimeZone(TimeZone zone)
    {
      // Zone codes must be unique, because Add throws on a repeat.
      timeZonesByCode.Add(zone.Code, zone);

      // The packed key puts the offset in the high bits, the type in 4 bits and a duplicate
      // counter in the low 8 bits. Sorting by key therefore sorts by offset, then type, then
      // insertion. For example, two Base zones at +100 get 409600 and 409601.
      int key = ((zone.Delta << 4) | (int)zone.Type) << 8;
      int dup = 0;
      for (; ; )
      {
        if (!timeZonesByDelta.ContainsKey(key | dup))
        {
          timeZonesByDelta.Add(key | dup, zone);
          break;
        }

        dup++;
      }
    }
    
    #endregion


    #region // conversion functions

    /// <summary>
    /// convert from original database format
    /// </summary>
    public void Convert(string srcdir)
    {
      // Zones are converted before countries because each country's Tzone entry is resolved
      // against timeZonesByCode. Save then writes the result to the data directory.
      Clear();

      ConvertTimeZones(srcdir);
      ConvertCountries(srcdir);

      Save();
    }

    private void ConvertTimeZones(string srcdir)
    {
      TaggedReader reader = new XmlTaggedReader(srcdir + "\\_TimeZones.xml");

      // Steps into the root element, so the loop below walks its children.
      reader.Descend();

      String group = null;
      int groupOrder = 1;

      while (reader.Descend() == "Zones")
      {
        TimeZone zone = new TimeZone();

        for (; ; )
        {
          String what = reader.Descend();
          if (what == null)
            break;

          switch (what)
          {
            case "Tzone":
              zone.Code = reader.Read<String>().Trim();
              // A leading '$' marks the first zone of a new group. It is stripped, and numbering
              // for the zones that follow restarts at 1.
              if (zone.Code[0] == '$')
              {
                zone.Code = zone.Code.Substring(1);
                group = zone.Code;
                groupOrder = 1;
              }
              break;

            case "Descripcion":
              zone.Name = reader.Read<String>().Trim();
              // Keeps only the text before the first double space.
              int j = zone.Name.IndexOf("  ");
              if (j > 0)
                zone.Name = zone.Name.Substring(0, j);
              break;

            case "GMT":
              String gmt = reader.Read<String>().Trim();
              // Reads hours from characters 1–2 and minutes from characters 4–5. For example,
              // "+05:30" gives 530, and a leading '+' makes it -530.
              zone.Delta = Int32.Parse(gmt.Substring(1, 2)) * 100 + Int32.Parse(gmt.Substring(4, 2));
              if (gmt[0] == '+') zone.Delta = -zone.Delta;
              break;
          }

          reader.Ascend();
        }

        // Double summer is tested first because " Double Summer " also contains " Summer ".
        if (zone.Code.Contains("/DS") || zone.Name.Contains(" Double Summer "))
          zone.Type = TimeZoneType.DoubleSummer;
        else if (zone.Code.Contains("/S") || zone.Name.Contains(" Summer ") || zone.Name.Contains(" Daylight "))
          zone.Type = TimeZoneType.Summer;
        else if (zone.Name.Contains(" War "))
          zone.Type = TimeZoneType.War;
        else
          zone.Type = TimeZoneType.Base;

        AddTimeZone(zone);
        // Post-increment, so the first zone of a group gets order 1, the next 2, and so on.
        AddTimeZoneToGroup(zone, group, groupOrder++);

        reader.Ascend();
      }

      FinalizeTimeZoneGroups();

      reader.Close();
    }

    private void ConvertCountries(string srcdir)
    {
      TaggedReader reader = new XmlTaggedReader(srcdir + "\\_Countries.xml");

      reader.Descend();

      while (reader.Descend() == "Count_n")
      {
        Country country = new Country();

        for (; ; )
        {
          String what = reader.Descend();
          if (what == null)
            break;

          switch (what)
          {
            case "Cod_Pais":
              country.Code = reader.Read<String>().Trim();
              break;

            case "Pais_EN":
              country.Name = reader.Read<String>().Trim();
              break;

            case "Pais_HU":
              country.DisplayName = reader.Read<String>().Trim();
              break;

            case "Tzone":
              String zoneCode = reader.Read<String>().Trim();
              // Writes straight into the country's TimeZone field. A code that was not converted
              // earlier throws.
              if (!timeZonesByCode.TryGetValue(zoneCode, out country.TimeZone))
                throw new Exception("unknown time zone: " + zoneCode);
              break;
          }

          reader.Ascend();
        }

        // Four-character codes starting with "US" get "USA, " prefixed to both names. For example,
        // "California" becomes "USA, California", and that comma is what GetPlace splits on.
        if (country.Code.Length == 4 && country.Code.Substring(0, 2) == "US")
        {
          country.Name = "USA, " + country.Name;
          country.DisplayName = "USA, " + country.DisplayName;
        }

        countriesByCode.Add(country.Code, country);
        countriesByName.Add(country.Name, country);
        countriesByDisplayName.Add(country.DisplayName, country);

        reader.Ascend();
      }

      reader.Close();
    }

    private void ConvertPlaces(string srcdir)
    {
      // Maps a country code joined with a table code to the zone used for that table.
      SortedDictionary<String, TimeZone> zoneMap = new SortedDictionary<string, TimeZone>();
      TaggedReader reader = new XmlTaggedReader(srcdir + "\\_PlaceZones.xml");
      
      reader.Descend();

      while (reader.Descend() == "Zone")
      {
        String ccode = "";
        String tcode = "";
        TimeZone zone = null;

        for (; ; )
        {
          String what = reader.Descend();
          if (what == null)
            break;

          switch (what)
          {
            case "Cod_pais":
              ccode = reader.Read<String>().Trim();
              break;

            case "Tabla":
              tcode = reader.Read<String>().Trim();
              break;

            case "Zona":
              String zonecode = reader.Read<String>().Trim();
              if (!timeZonesByCode.TryGetValue(zonecode, out zone))
                throw new Exception("unknown time zone: " + zonecode);
              break;
          }

          reader.Ascend();
        }

        // An entry with no Zona tag stores a null zone under its key.
        zoneMap.Add(ccode + tcode, zone);
        
        reader.Ascend();
      }

      reader.Close();

      int count = 0;
      int errc = 0;

      String[] cfnames = Directory.GetFiles(srcdir);

      foreach (String cfname in cfnames)
      {
        String ccode = Path.GetFileNameWithoutExtension(cfname);
        
        // Files whose names start with '_' are the shared tables. Every other file is one country,
        // named by its code, and its place records are tagged with that code.
        if (ccode[0] != '_')
        {
          Country country;
          if (!countriesByCode.TryGetValue(ccode, out country))
            throw new Exception("unknown country: " + ccode);
          
          country.placesByName = new SortedDictionary<string, Place>();

          reader = new XmlTaggedReader(cfname);

          reader.Descend();
          while (reader.Descend() == ccode)
          {
            try
            {
              Place place = new Place();
              // Without a Tabla tag the table code is "0", and if code+"0" is not in zoneMap the
              // country's own zone is used.
              string tcode = "0";

              for (; ; )
              {
                String what = reader.Descend();
                if (what == null)
                  break;

                try
                {
                  switch (what)
                  {
                    case "Ciudad":
                      place.Name = reader.Read<String>().Trim();
                      break;

                    case "Tabla":
                      tcode = reader.Read<String>().Trim();
                      break;

                    case "Longitud":
                      String plaLong = reader.Read<String>().Trim();
                      // Degrees come from the first three characters and minutes from characters
                      // 4–5, scaled by 100. For example, 19° 05' gives 1905, negated when the
                      // string ends in 'W'.
                      place.Longitude = Int32.Parse(plaLong.Substring(0, 3)) * 100 + Int32.Parse(plaLong.Substring(4, 2));
                      if (plaLong[plaLong.Length - 1] == 'W') place.Longitude = -place.Longitude;
                      break;

                    case "Latitud":
                      String plaLati = reader.Read<String>().Trim();
                      place.Latitude = Int32.Parse(plaLati.Substring(0, 2)) * 100 + Int32.Parse(plaLati.Substring(3, 2));
                      if (plaLati[plaLati.Length - 1] == 'S') place.Latitude = -place.Latitude;
                      break;
                  }
                }
                finally
                {
                  // Ascend runs even when parsing throws, so the reader stays on the right nesting
                  // level for the next tag.
                  reader.Ascend();
                }
              }

              if (place.Name != null)
              {
                // A repeated place name keeps the first record and ignores later ones.
                if (!country.placesByName.ContainsKey(place.Name))
                {
                  place.Country = country;
                  
                  country.placesByName.Add(place.Name, place);
                  
                  TimeZone zone;

                  if (!zoneMap.TryGetValue(country.Code + tcode, out zone))
                    zone = country.TimeZone;
                  
                  place.TimeZone = zone;
                }
              }
            }
            catch (Exception)
            {
              // A record that fails to parse is counted and skipped, and the reader then moves on
              // to the next place.
              errc++;
            }

            reader.Ascend();
          }

          country.SavePlaces();
          count += country.placesByName.Count;
          reader.Close();
        }
      }
    }

    private void ConvertHunPlaces(string srcdir)
    {
      // GetCountry resolves "H" as a code, English name or display name.
      Country country = GetCountry("H");

      country.placesByName = new SortedDictionary<string, Place>();

      TaggedReader reader = new XmlTaggedReader(srcdir + "\\_Places_hu.xml");

      reader.Descend();
      while (reader.Descend() == "Row")
      {
        Place place = new Place();

        // The three child elements are read by position: name, longitude and latitude.
        reader.Descend();
        place.Name = reader.Read<String>().Trim();
        reader.Ascend();

        reader.Descend();
        String plaLong = reader.Read<String>().Trim();
        // Degrees from the first two characters; the decimal minutes after index 3 are rounded
        // half up. For example, degrees 19 with "4.6" gives 1900 + 5 = 1905.
        place.Longitude = Int32.Parse(plaLong.Substring(0, 2)) * 100 + (int)(Single.Parse(plaLong.Substring(3), Xml.NumberFormat) + 0.5f);
        reader.Ascend();

        reader.Descend();
        String plaLati = reader.Read<String>().Trim();
        place.Latitude = Int32.Parse(plaLati.Substring(0, 2)) * 100 + (int)(Single.Parse(plaLati.Substring(3), Xml.NumberFormat) + 0.5f);
        reader.Ascend();

        place.Country = country;

        // A repeated name throws here, unlike ConvertPlaces, which skips it.
        country.placesByName.Add(place.Name, place);

        // Every place in this file takes the country's own zone.
        place.TimeZone = country.TimeZone;

        reader.Ascend();
      }

      country.SavePlaces();
      reader.Close();
    }
    
    #endregion


    #region // data fields

    SortedDictionary<String, TimeZone> timeZonesByCode = new SortedDictionary<string, TimeZone>();
    /// <summary>
    /// Packed keys as built in AddTimeZone: offset, then type, then a duplicate counter in the low
    /// byte.
    /// </summary>
    SortedDictionary<int, TimeZone> timeZonesByDelta = new SortedDictionary<int, TimeZone>();
    SortedDictionary<String, TimeZoneGroup> timeZoneGroupsByCode = new SortedDictionary<string, TimeZoneGroup>();
    /// <summary>
    /// Keys are the group Delta shifted left by 8, plus a duplicate counter.
    /// </summary>
    SortedDictionary<int, TimeZoneGroup> timeZoneGroupsByDelta = new SortedDictionary<int, TimeZoneGroup>();

    /// <summary>
    /// The three country indexes hold the same Country objects. Load and Convert fill them
    /// together, and only the display-name index is re-keyed afterwards.
    /// </summary>
    SortedDictionary<String, Country> countriesByCode = new SortedDictionary<string, Country>();
    SortedDictionary<String, Country> countriesByName = new SortedDictionary<string, Country>();
    SortedDictionary<String, Country> countriesByDisplayName = new SortedDictionary<string, Country>();

    /// <summary>
    /// Gives Instance a non-null, empty value until Initialize replaces it.
    /// </summary>
    private static PlaceDatabase instance = new PlaceDatabase();

    #endregion
  }
}
