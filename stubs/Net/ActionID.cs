// Stand-in for the client network library: ActionID, the ids of the actions that name theirs through it.

public enum ActionID
{
    Action2011 = 2011,
    Action2012 = 2012,
    Action2013 = 2013,
    Action2014 = 2014,
    Action2015 = 2015,
    Action2016 = 2016,
    Action2017 = 2017,
    Action2018 = 2018,
    Action2019 = 2019,
    Action2020 = 2020,
    Action2021 = 2021,
    Action2022 = 2022,
    Action2023 = 2023,
    Action2024 = 2024,
    Action2025 = 2025,
    Action2026 = 2026,
    Action2027 = 2027,
    Action2028 = 2028,
    Action2029 = 2029,
    Action2030 = 2030,
    Action2031 = 2031,
    Action2032 = 2032,
    Action2033 = 2033,
    Action2034 = 2034,
    Action2035 = 2035
}
