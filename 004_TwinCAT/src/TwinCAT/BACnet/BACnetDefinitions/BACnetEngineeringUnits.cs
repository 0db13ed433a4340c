namespace TwinCAT.BACnet.BACnetDefinitions
{
    /// <summary>
    /// <c>BACnetEngineeringUnits</c> enumerates the units types.
    /// </summary>
    public enum BACnetEngineeringUnits
    {
        /// <summary>
        /// The acceleration (or deceleration) of an object due to gravity is defined to be an accepted universal
        /// constant of 9.80665 meters/second².
        /// </summary>
        Acceleration_meters_per_second_per_second = 166,
        /// <summary>
        /// The area of a defined shape.
        /// A dimension of length squared.
        /// 1 square inch = 6.4516 square centimeters (cm²)
        /// 1 square foot = 0.09290304 square meter (m²)
        /// </summary>
        Area_square_meters = 0,
        /// <summary>
        /// Codes are not grouped by value; square centimeters 116 and square inches 115 sit far
        /// from square meters 0 and square feet 1.
        /// </summary>
        Area_square_centimeters = 116,
        Area_square_feet = 1,
        Area_square_inches = 115,
        /// <summary>
        /// A unit of currency.
        /// </summary>
        Currency_currency1 = 105,
        /// <summary>
        /// The ten currency units run from 105 to 114.
        /// </summary>
        Currency_currency2 = 106,
        Currency_currency3 = 107,
        Currency_currency4 = 108,
        Currency_currency5 = 109,
        Currency_currency6 = 110,
        Currency_currency7 = 111,
        Currency_currency8 = 112,
        Currency_currency9 = 113,
        Currency_currency10 = 114,
        /// <summary>
        /// Current.
        /// 1 ampere = 1000 milliampere (mA)
        /// </summary>
        Electrical_milliamperes = 2,
        /// <summary>
        /// Amperes is 3, one above milliamperes at 2; the per-meter variants occupy 167 to 169.
        /// </summary>
        Electrical_amperes = 3,
        Electrical_amperes_per_meter = 167,
        Electrical_amperes_per_square_meter = 168,
        Electrical_ampere_square_meters = 169,
        /// <summary>
        /// A unit of relative power units typically employed with signals in communication systems.
        /// </summary>
        Electrical_decibels = 199,
        /// <summary>
        /// A unit of relative power density typically employed with signals in communication systems.
        /// </summary>
        Electrical_decibels_millivolt = 200,
        /// <summary>
        /// A unit of relative power density typically employed with signals in communication systems.
        /// See 20 log(E/E<sub>0</sub>)
        /// </summary>
        Electrical_decibels_volt = 201,
        /// <summary>
        /// A derived SI unit for capacitance
        /// </summary>
        Electrical_farads = 170,
        /// <summary>
        /// A derived SI unit for inductance
        /// </summary>
        Electrical_henrys = 171,
        /// <summary>
        /// Resistance (ratio of voltage to current).
        /// Named after Georg Simon Ohm
        /// </summary>
        Electrical_ohms = 4,
        /// <summary>
        /// Ohm meters 172 and milliohms 145 are not adjacent to ohms 4.
        /// </summary>
        Electrical_ohm_meters = 172,
        Electrical_milliohms = 145,
        /// <summary>
        /// 1 kOhm = 1000.0 Ohm
        /// </summary>
        Electrical_kilohms = 122,
        /// <summary>
        /// 1 MOhm = 1e6 = 1,000,000 Ohm
        /// </summary>
        Electrical_megohms = 123,
        /// <summary>
        /// Microsiemens 190 and millisiemens 202 are separate from siemens 173 and siemens per
        /// meter 174.
        /// </summary>
        Electrical_microsiemens = 190,
        Electrical_millisiemens = 202,
        Electrical_siemens = 173,
        Electrical_siemens_per_meter = 174,
        /// <summary>
        /// A measure of the strength of the magnetic field
        /// </summary>
        Electrical_teslas = 175,
        /// <summary>
        /// 1 V = 1000 millivolt (mV)
        /// </summary>
        Electrical_volts = 5,
        /// <summary>
        /// Millivolts 124 lies outside the volts block 5 to 7; 1 V = 1000 mV.
        /// </summary>
        Electrical_millivolts = 124,
        /// <summary>
        /// 1 kV = 1000 V
        /// </summary>
        Electrical_kilovolts = 6,
        /// <summary>
        /// 1 MV = 1000 kV
        /// </summary>
        Electrical_megavolts = 7,
        /// <summary>
        /// 1 VA = 0.001 kVA (kilovolt-ampere)
        /// </summary>
        Electrical_volt_amperes = 8,
        /// <summary>
        /// 1 kVA = 1000 VA
        /// </summary>
        Electrical_kilovolt_amperes = 9,
        /// <summary>
        /// 1 MVA = 1,000 kVA
        /// </summary>
        Electrical_megavolt_amperes = 10,
        /// <summary>
        /// Volt amperes reactive is 11, directly before the kilo and mega variants 12 and 13.
        /// </summary>
        Electrical_volt_amperes_reactive = 11,
        /// <summary>
        /// 1 kVAR = 1,000.0 VAR
        /// </summary>
        Electrical_kilovolt_amperes_reactive = 12,
        /// <summary>
        /// 1 MVAR = 1,000 kVAR
        /// </summary>
        Electrical_megavolt_amperes_reactive = 13,
        /// <summary>
        /// Volts per kelvin 176 and volts per meter 177 follow the teslas code 175.
        /// </summary>
        Electrical_volts_per_degree_Kelvin = 176,
        Electrical_volts_per_meter = 177,
        /// <summary>
        /// Degrees phase is 14 and power factor is 15, just after megavolt amperes reactive at 13.
        /// </summary>
        Electrical_degrees_phase = 14,
        Electrical_power_factor = 15,
        /// <summary>
        /// 1 Wb = 1,000 mWb (milliweber)
        /// </summary>
        Electrical_webers = 178,
        /// <summary>
        /// Energy.
        /// 1 joule = watt second
        /// </summary>
        Energy_joules = 16,
        /// <summary>
        /// 1 kJ = 1000 J; megajoules 126 and kJ per kg 125 are outside the 16 to 19 block.
        /// </summary>
        Energy_kilojoules = 17,
        Energy_kilojoules_per_kilogram = 125,
        Energy_megajoules = 126,
        /// <summary>
        /// 1 Wh = 3,600 J
        /// </summary>
        Energy_watt_hours = 18,
        /// <summary>
        /// 1 kWh = 1,000 Wh
        /// </summary>
        Energy_kilowatt_hours = 19,
        /// <summary>
        /// 1 MWh = 1,000 kWh
        /// </summary>
        Energy_megawatt_hours = 146,
        /// <summary>
        /// The reactive energy units take 203 to 205, in the same watt, kilo and mega order as the
        /// active ones.
        /// </summary>
        Energy_watt_hours_reactive = 203,
        Energy_kilowatt_hours_reactive = 204,
        Energy_megawatt_hours_reactive = 205,
        /// <summary>
        /// British thermal unit energy unit using Imperial units
        /// </summary>
        Energy_btus = 20,
        /// <summary>
        /// 1 kBTU = 1000 BTU and 1 MBTU = 1000 kBTU; codes 147 and 148.
        /// </summary>
        Energy_kilo_btus = 147,
        Energy_mega_btus = 148,
        /// <summary>
        /// Therms is 21, between btus 20 and ton hours 22.
        /// </summary>
        Energy_therms = 21,
        /// <summary>
        /// 1 ton hour = 12000 BTUh
        /// </summary>
        Energy_ton_hours = 22,
        /// <summary>
        /// The enthalpy is a convenient description of work done with the transmission of heat.
        /// </summary>
        Enthalpy_joules_per_kilogram_dry_air = 23,
        /// <summary>
        /// The enthalpy is a convenient description of work done with the transmission of heat.
        /// </summary>
        Enthalpy_kilojoules_per_kilogram_dry_air = 149,
        /// <summary>
        /// 1 MJ/kg = 1000 kJ/kg; btus per pound dry air is 24, while btus per pound is 117.
        /// </summary>
        Enthalpy_megajoules_per_kilogram_dry_air = 150,
        Enthalpy_btus_per_pound_dry_air = 24,
        Enthalpy_btus_per_pound = 117,
        /// <summary>
        /// The entropy codes 127, 128, 151 and 152 are not contiguous.
        /// </summary>
        Entropy_joules_per_degree_Kelvin = 127,
        Entropy_kilojoules_per_degree_Kelvin = 151,
        Entropy_megajoules_per_degree_Kelvin = 152,
        /// <summary>
        /// Per-kilogram entropy is 128, placed between joules per kelvin 127 and the kilo variant
        /// 151.
        /// </summary>
        Entropy_joules_per_kilogram_degree_Kelvin = 128,
        /// <summary>
        /// The force needed to accelerate one kilogram of mass at the rate of one meter per second squared
        /// in SI units.
        /// </summary>
        Force_newton = 153,
        /// <summary>
        /// Number of repeating cycles per hour.
        /// Frequency is defined as number of cycles or events per unit of time,
        /// where period is the time duration of one cycle or event.
        /// It is usually referred to by the symbol f (also the symbol ν, the Greek letter nu, is used).
        /// Frequency is measured in Hz (hertz) typically for waves and rotation.
        /// One hertz is one cycle or revolution per second.
        /// </summary>
        Frequency_cycles_per_hour = 25,
        /// <summary>
        /// Number of repeating cycles per minute.
        /// </summary>
        Frequency_cycles_per_minute = 26,
        /// <summary>
        /// Measure of cycles per second
        /// The hertz (symbol Hz) is the unit of frequency in the International Standard for units,
        /// often described as being equivalent to one event (or cycle) per second.
        /// The derivation of hertz is cyc/s.
        /// </summary>
        Frequency_hertz = 27,
        /// <summary>
        /// 1 kHz = 1,000 Hz
        /// </summary>
        Frequency_kilohertz = 129,
        /// <summary>
        /// 1 MHz = 1,000 kHz
        /// </summary>
        Frequency_megahertz = 130,
        /// <summary>
        /// 1/h = 1/3600 Hz
        /// </summary>
        Frequency_per_hour = 131,
        /// <summary>
        /// A unit of humidity specified in the number of grams of water vapor that may be contained within
        /// one kg of dry air.When used for humidity this type of unit would typically be used as a humidity ratio
        /// to represent the grams of moisture per unit mass of dry air.The base units for this type of unit are grams/kilogram.
        /// Typical humidity ratios may range from 1.0 gram/kg to 30
        /// </summary>
        Humidity_grams_of_water_per_kilogram_dry_air = 28,
        /// <summary>
        /// A unit of humidity specified in per cent of relative humidity where relative humidity is defined as:
        /// "The ratio of the partial pressure or density of water vapor to the saturation
        /// pressure or density, respectively, at the same temperature and pressure."
        /// Percent of relative humidity is used in BACnet systems to represent the "relative humidity" of a single
        /// airstream according to the definition above.The use of the term, percent of relative humdity,
        /// is an unitless relationship between pressures or density of water vapor to one of these two terms.
        /// </summary>
        Humidity_percent_relative_humidity = 29,
        /// <summary>
        /// 1 µm = 10E−6 m = 0.001 mm
        /// A unit of length in the metric system equal to one-millionth of a meter. The symbol for micrometer is µm.
        /// Synonymous with micron.
        /// </summary>
        Length_micrometers = 194,
        /// <summary>
        /// 1 mm = 1e−3m= 0.1 centimeter
        /// A unit of length in the metric system equal to one-thousandth of a meter. The symbol for millimeter is mm.
        /// </summary>
        Length_millimeters = 30,
        /// <summary>
        /// 1 cm = 1e−2m= 0.01 meter
        /// A unit of length in the metric system equal to 10mm or one-hundredth of a meter. The symbol for centimeter is cm.
        /// </summary>
        Length_centimeters = 118,
        /// <summary>
        /// 1 kilometer = 1000 meters
        /// </summary>
        Length_kilometers = 193,
        /// <summary>
        /// SI unit for length
        /// </summary>
        Length_meters = 31,
        /// <summary>
        /// 1 in = 2.54 centimeters
        /// </summary>
        Length_inches = 32,
        /// <summary>
        /// 1 ft = 0.3048 m
        /// English/US customary unit of length
        /// still common in the United States
        /// </summary>
        Length_feet = 33,
        /// <summary>
        /// The luminous intensity of a light (measured in candelas).
        /// </summary>
        Light_candelas = 179,
        /// <summary>
        /// Luminance of a light (Cd/M2).
        /// SI unit of luminance is candelas per square meter.
        /// </summary>
        Light_candelas_per_square_meter = 180,
        /// <summary>
        /// Watts per square meter is 35, one above watts per square foot at 34, which reverses the
        /// declaration order.
        /// </summary>
        Light_watts_per_square_meter = 35,
        Light_watts_per_square_foot = 34,
        /// <summary>
        /// The lumen, lux and foot-candle codes run from 36 to 38.
        /// </summary>
        Light_lumens = 36,
        Light_luxes = 37,
        /// <summary>
        /// 1 foot-candle is about 10.764 lux.
        /// </summary>
        Light_foot_candles = 38,
        /// <summary>
        /// 1 g = 1000 mg, yet milligrams is 196 and grams 195, one lower.
        /// </summary>
        Mass_milligrams = 196,
        Mass_grams = 195,
        /// <summary>
        /// 1 kg = 1000 grams
        /// </summary>
        Mass_kilograms = 39,
        /// <summary>
        /// 1 lbm = 0.45359237 kg
        /// English/US customary unit of mass
        /// still common in the United States
        /// </summary>
        Mass_pounds_mass = 40,
        /// <summary>
        /// 1 short ton, or ton = 907.18474 kg
        /// English/US customary unit of mass
        /// still common in the United States
        /// </summary>
        Mass_tons = 41,
        /// <summary>
        /// 1 g/s=0,001 kg/s
        /// </summary>
        MassFlow_grams_per_second = 154,
        /// <summary>
        /// 0.001 kg/minute
        /// </summary>
        MassFlow_grams_per_minute = 155,
        /// <summary>
        /// The fundamental metric unit of mass.
        /// </summary>
        MassFlow_kilograms_per_second = 42,
        /// <summary>
        /// 1 kg/minute = 0,0166666 kg/s
        /// </summary>
        MassFlow_kilograms_per_minute = 43,
        /// <summary>
        /// 1 kg/hour = 0,000277778 kg/s
        /// </summary>
        MassFlow_kilograms_per_hour = 44,
        /// <summary>
        /// 1 lb/s =0.45359237 kg/s
        /// </summary>
        MassFlow_pounds_mass_per_second = 119,
        /// <summary>
        /// 1 lb/minute = lb/60s
        /// </summary>
        MassFlow_pounds_mass_per_minute = 45,
        /// <summary>
        /// 1 lb/hr = lb/3.600s
        /// </summary>
        MassFlow_pounds_mass_per_hour = 46,
        /// <summary>
        /// 1 ton per hour is about 907.18 kg per hour using the short ton.
        /// </summary>
        MassFlow_tons_per_hour = 156,
        /// <summary>
        /// 1 W = 1000 mW; milliwatts is 132, outside the 47 to 49 block.
        /// </summary>
        Power_milliwatts = 132,
        /// <summary>
        /// SI unit of power - Joule per second or Watt
        /// 1 W = 0.001 kW
        /// </summary>
        Power_watts = 47,
        /// <summary>
        /// 1 kW = 1,000 W
        /// </summary>
        Power_kilowatts = 48,
        /// <summary>
        /// 1 MW = 1,000 kW
        /// </summary>
        Power_megawatts = 49,
        /// <summary>
        /// 1 BTU/hr = 0.29307 W
        /// Energy unit -British thermal unit (BTU)
        /// </summary>
        Power_btus_per_hour = 50,
        /// <summary>
        /// 1 kBTU/hr = 1000 x 0.29307 W
        /// Energy unit -British thermal unit (BTU)
        /// </summary>
        Power_kilo_btus_per_hour = 157,
        /// <summary>
        /// 1 horsepower = 745.7 watts
        /// (or Metric horsepower = 735.5 watts)
        /// </summary>
        Power_horsepower = 51,
        /// <summary>
        /// 1 ton refrigeration = 12000x0.29307W
        /// </summary>
        Power_tons_refrigeration = 52,
        /// <summary>
        /// SI unit of pressure - newton per square metre.
        /// Hecto (prefix) is a prefix that means 100x or 100^1
        /// </summary>
        Pressure_pascals = 53,
        /// <summary>
        /// 1 hPa = 100 Pa, so 1013 hPa equals 101,300 Pa.
        /// </summary>
        Pressure_hectopascals = 133,
        /// <summary>
        /// 1 kPa = 1000 Pa
        /// </summary>
        Pressure_kilopascals = 54,    
        /// <summary>
        /// 1 mbar = 100 Pa = 1 hPa, so millibars and hectopascals are numerically equal.
        /// </summary>
        Pressure_millibars = 134,
        /// <summary>
        /// 1 bar= 100,000 Pa
        /// </summary>
        Pressure_bars = 55,
        /// <summary>
        /// 1 Psi = 6894,7573 pascals
        /// </summary>
        Pressure_pounds_force_per_square_inch = 56,
        /// <summary>
        /// 1 mm water column = 9,80665 Pascal
        /// </summary>
        Pressure_millimeters_of_water = 206,
        /// <summary>
        /// 1 cm water column = 10 mm = 98.0665 Pa.
        /// </summary>
        Pressure_centimeters_of_water = 57,
        /// <summary>
        /// 1 inWC = 248.84 pascals
        /// </summary>
        Pressure_inches_of_water = 58,
        /// <summary>
        /// 1 mm mercury column = 133.322387415 Pascal
        /// </summary>
        Pressure_millimeters_of_mercury = 59,
        /// <summary>
        /// 1 cm-Hg = 1333.22368Pa
        /// </summary>
        Pressure_centimeters_of_mercury = 60,
        /// <summary>
        /// 1 inHg = 3386.38815789 pascals
        /// </summary>
        Pressure_inches_of_mercury = 61,
        /// <summary>
        /// Also known as Celsius;
        /// Classification of temperature from the freezing point of water to the boiling point.
        /// Common on metric system approach to temperatures since the scale became known.
        /// </summary>
        Temperature_degrees_Celsius = 62,
        /// <summary>
        /// Latest absolute temperature scale
        /// </summary>
        Temperature_degrees_Kelvin = 63,
        /// <summary>
        /// Kelvin per hour and per minute take 181 and 182; 1 K/min = 60 K/h.
        /// </summary>
        Temperature_degrees_Kelvin_per_hour = 181,
        Temperature_degrees_Kelvin_per_minute = 182,
        /// <summary>
        /// Fahrenheit is 64, directly after Kelvin at 63.
        /// </summary>
        Temperature_degrees_Fahrenheit = 64,
        /// <summary>
        /// Degree days in Celsius and Fahrenheit are 65 and 66.
        /// </summary>
        Temperature_degree_days_Celsius = 65,
        Temperature_degree_days_Fahrenheit = 66,
        /// <summary>
        /// The amount of temperature offset in Fahrenheit degrees.
        /// 1.8× degrees Kelvin = degrees Fahrenheit
        /// </summary>
        Temperature_delta_degrees_Fahrenheit = 120,
        /// <summary>
        /// The amount of temperature offset in Kelvin degrees.
        /// degrees Kelvin
        /// </summary>
        Temperature_delta_degrees_Kelvin = 121,
        /// <summary>
        /// 1 year is 365 days or 52 weeks or 12 months (except in SI)
        /// A year is 365.25 days (according to 365 days plus 6 hours)
        /// </summary>
        Time_years = 67,
        /// <summary>
        /// 1 month = 30.42 days
        /// </summary>
        Time_months = 68,
        /// <summary>
        /// 1 week = 7 days
        /// 1 week = 168 hours
        /// </summary>
        Time_weeks = 69,
        /// <summary>
        /// Time unit - day
        /// A period is a period of 24 hours, corresponding to the period of rotation of the Earth on its axis in respect to the Sun.
        /// </summary>
        Time_days = 70,
        /// <summary>
        /// 1 hour = 60 min
        /// 1 hour = 3600 s
        /// 1 hour = 1/24 of day
        /// </summary>
        Time_hours = 71,
        /// <summary>
        /// 1 minute = 60 seconds
        /// A minute is a unit of time, traditionally equal to 1⁄60 of an hour or 60 seconds.
        /// In common usage, minute refers to any period of time or measurement of how long an operation will take to complete.
        /// </summary>
        Time_minutes = 72,
        /// <summary>
        /// Seconds is 73; hundredths of seconds 158 and milliseconds 159 are out of sequence.
        /// </summary>
        Time_seconds = 73,
        /// <summary>
        /// 1 s = 100 hundredths of a second.
        /// </summary>
        Time_hundredths_seconds = 158,
        /// <summary>
        /// 1 millisecond = 0.001 sec or 1000 milliseconds = 1 second
        /// </summary>
        Time_milliseconds = 159,
        /// <summary>
        /// Torque in newton meters is 160.
        /// </summary>
        Torque_newton_meters = 160,
        /// <summary>
        /// 1 mm/s = 60 mm/min; codes 161 and 162.
        /// </summary>
        Velocity_millimeters_per_second = 161,
        Velocity_millimeters_per_minute = 162,
        /// <summary>
        /// Application for specific velocity: the air velocity
        /// 1 meter per second = 3.6 kilometers per hour
        /// </summary>
        Velocity_meters_per_second = 74,
        /// <summary>
        /// 1 m/s = 60 m/min = 3600 m/h; codes 163 and 164.
        /// </summary>
        Velocity_meters_per_minute = 163,
        Velocity_meters_per_hour = 164,
        /// <summary>
        /// Application dedicated for specific velocity: air speeds
        /// </summary>
        Velocity_kilometers_per_hour = 75,
        /// <summary>
        /// 1 ft/s = 60 ft/min; miles per hour is 78.
        /// </summary>
        Velocity_feet_per_second = 76,
        Velocity_feet_per_minute = 77,
        Velocity_miles_per_hour = 78,
        /// <summary>
        /// Using US customary units
        /// cubic foot (ft3) is a comparatively small unit. It equals the cubic body of a foot on each side.
        /// 0,028316 846 m³.
        /// </summary>
        Volume_cubic_feet = 79,
        /// <summary>
        /// 1 m³ = 1000 liters.
        /// </summary>
        Volume_cubic_meters = 80,
        /// <summary>
        /// (1 imperial gallon = 4.546090 liters)
        /// </summary>
        Volume_imperial_gallons = 81,
        /// <summary>
        /// 1 liter = 1000 milliliters; milliliters is 197, far from liters at 82.
        /// </summary>
        Volume_milliliters = 197,
        /// <summary>
        /// 1 dm³ a unit of volume, equivalent in capacity to one thousandth of a cubic meter.
        /// </summary>
        Volume_liters = 82,
        /// <summary>
        /// 1 US gallon is about 3.785 liters.
        /// </summary>
        Volume_us_gallons = 83,
        /// <summary>
        /// volumetric flow rate of cubic feet per second
        /// </summary>
        VolumeFlow_cubic_feet_per_second = 142,
        /// <summary>
        /// volumetric flow rate of cubic feet per minute
        /// </summary>
        VolumeFlow_cubic_feet_per_minute = 84,
        /// <summary>
        /// volumetric flow rate of cubic feet per hour
        /// </summary>
        VolumeFlow_cubic_feet_per_hour = 191,
        /// <summary>
        /// 1 m³/s = 60 m³/min = 3600 m³/h, with codes 85, 165 and 135.
        /// </summary>
        VolumeFlow_cubic_meters_per_second = 85,
        VolumeFlow_cubic_meters_per_minute = 165,
        VolumeFlow_cubic_meters_per_hour = 135,
        /// <summary>
        /// Imperial gallons per minute is 86.
        /// </summary>
        VolumeFlow_imperial_gallons_per_minute = 86,
        /// <summary>
        /// 1 l/s = 1000 ml/s.
        /// </summary>
        VolumeFlow_milliliters_per_second = 198,
        /// <summary>
        /// Volumetric flow rate of liters per second
        /// </summary>
        VolumeFlow_liters_per_second = 87,
        /// <summary>
        /// 1 l/s = 60 l/min = 3600 l/h.
        /// </summary>
        VolumeFlow_liters_per_minute = 88,
        VolumeFlow_liters_per_hour = 136,
        /// <summary>
        /// US gallons per minute is 89 and per hour is 192.
        /// </summary>
        VolumeFlow_us_gallons_per_minute = 89,
        VolumeFlow_us_gallons_per_hour = 192,
        /// <summary>
        /// Commonly met angular unit of plain geometry
        /// Part of a full angular arc of 360 degrees
        /// </summary>
        Other_degrees_angular = 90,
        /// <summary>
        /// A rate of 1 °C/min equals 60 °C/h.
        /// </summary>
        Other_degrees_Celsius_per_hour = 91,
        Other_degrees_Celsius_per_minute = 92,
        /// <summary>
        /// A rate of 1 °F/min equals 60 °F/h.
        /// </summary>
        Other_degrees_Fahrenheit_per_hour = 93,
        Other_degrees_Fahrenheit_per_minute = 94,
        /// <summary>
        /// Joule seconds is 183 and kg per cubic meter is 186.
        /// </summary>
        Other_joule_seconds = 183,
        Other_kilograms_per_cubic_meter = 186,
        /// <summary>
        /// 1 kWh/m² = 3.6 MJ/m² = 1000 W·h/m²
        /// </summary>
        Other_kilowatt_hours_per_square_meter = 137,
        /// <summary>
        /// Values per square foot take 138, next to the per-square-meter code 137.
        /// </summary>
        Other_kilowatt_hours_per_square_foot = 138,
        /// <summary>
        /// 1 MJ m−2 = 1000000 J/m²
        /// </summary>
        Other_megajoules_per_square_meter = 139,
        /// <summary>
        /// 1 MJ m−2 = 0.0930 MJ/ft²
        /// </summary>
        Other_megajoules_per_square_foot = 140,
        /// <summary>
        /// No units is 95.
        /// </summary>
        Other_no_units = 95,
        /// <summary>
        /// Newton seconds 187 and newtons per meter 188 follow square meters per newton at 185.
        /// </summary>
        Other_newton_seconds = 187,
        Other_newtons_per_meter = 188,
        /// <summary>
        /// 1 percent = 10,000 ppm = 10,000,000 ppb.
        /// </summary>
        Other_parts_per_million = 96,
        Other_parts_per_billion = 97,
        /// <summary>
        /// Percent is 98; percent per second is 99.
        /// </summary>
        Other_percent = 98,
        /// <summary>
        /// Obscuration per foot 143 and per meter 144 measure the same quantity.
        /// </summary>
        Other_percent_obscuration_per_foot = 143,
        Other_percent_obscuration_per_meter = 144,
        /// <summary>
        /// Percent per second is 99.
        /// </summary>
        Other_percent_per_second = 99,
        /// <summary>
        /// 1 per second = 60 per minute.
        /// </summary>
        Other_per_minute = 100,
        Other_per_second = 101,
        /// <summary>
        /// Psi per degree Fahrenheit is 102.
        /// </summary>
        Other_psi_per_degree_Fahrenheit = 102,
        /// <summary>
        /// 1 radian is 180/π, about 57.3 degrees, compared with Other_degrees_angular.
        /// </summary>
        Other_radians = 103,
        /// <summary>
        /// 1 rad/s is about 9.549 revolutions per minute.
        /// </summary>
        Other_radians_per_second = 184,
        /// <summary>
        /// Rate of rotation per unit of time, eg. fanns/compresor blades, the wheel of a vehicle around its axis and so forth.
        /// SI unit for the rotation speed is the inverse second
        /// </summary>
        Other_revolutions_per_minute = 104,
        /// <summary>
        /// Square meters per newton is 185.
        /// </summary>
        Other_square_meters_per_Newton = 185,
        /// <summary>
        /// The two thermal conductivity codes are 189 and 141.
        /// </summary>
        Other_watts_per_meter_per_degree_Kelvin = 189,
        Other_watts_per_square_meter_degree_kelvin = 141,
        /// <summary>
        /// Codes 207 to 236 continue contiguously after the earlier ranges; 1 per mille = 0.1
        /// percent.
        /// </summary>
        Other_per_mille = 207,
        /// <summary>
        /// Grams per gram and kg per kg are dimensionless ratios with equal values.
        /// </summary>
        Other_grams_per_gram = 208,
        Other_kilograms_per_kilogram = 209,
        /// <summary>
        /// 1 g/kg = 1000 mg/kg.
        /// </summary>
        Other_grams_per_kilogram = 210,
        Other_milligrams_per_gram = 211,
        Other_milligrams_per_kilogram = 212,
        /// <summary>
        /// 1 g/ml = 1000 g/l.
        /// </summary>
        Other_grams_per_milliliter = 213,
        Other_grams_per_liter = 214,
        /// <summary>
        /// 1 mg/l = 1000 µg/l.
        /// </summary>
        Other_milligrams_per_liter = 215,
        Other_micrograms_per_liter = 216,
        /// <summary>
        /// Each step down is a factor of 1000: g/m³, mg/m³, µg/m³, ng/m³.
        /// </summary>
        Other_grams_per_cubic_meter = 217,
        Other_milligrams_per_cubic_meter = 218,
        Other_micrograms_per_cubic_meter = 219,
        Other_nanograms_per_cubic_meter = 220,
        /// <summary>
        /// 1 g/cm³ = 1,000,000 g/m³.
        /// </summary>
        Other_grams_per_cubic_centimeter = 221,
        /// <summary>
        /// 1 kBq = 1000 Bq and 1 MBq = 1000 kBq.
        /// </summary>
        Other_becquerels = 222,
        Other_kilobecquerels = 223,
        Other_megabecquerels = 224,
        /// <summary>
        /// 1 Gy = 1000 mGy = 1,000,000 µGy.
        /// </summary>
        Other_gray = 225,
        Other_milligray = 226,
        Other_microgray = 227,
        /// <summary>
        /// 1 Sv = 1000 mSv = 1,000,000 µSv.
        /// </summary>
        Other_sieverts = 228,
        Other_millisieverts = 229,
        Other_microsieverts = 230,
        /// <summary>
        /// Microsieverts per hour is a dose rate, not a dose.
        /// </summary>
        Other_microsieverts_per_hour = 231,
        /// <summary>
        /// A-weighted decibels is 232, distinct from Electrical_decibels at 199.
        /// </summary>
        Other_decibels_a = 232,
        /// <summary>
        /// The turbidity unit is 233 and pH is 234.
        /// </summary>
        Other_nephelometric_turbidity_unit = 233,
        Other_pH = 234,
        /// <summary>
        /// Grams per square meter is 235.
        /// </summary>
        Other_grams_per_square_meter = 235,
        /// <summary>
        /// Minutes per kelvin, 236, is the highest unit code here.
        /// </summary>
        Other_minutes_per_degree_kelvin = 236
    }
}
